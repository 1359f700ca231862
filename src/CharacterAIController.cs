/*
 * Holds a PlayCharacter reference and has no behaviour in this class.
 */
using UnityEngine;


public class CharacterAIController 
{
    PlayCharacter character;


}
