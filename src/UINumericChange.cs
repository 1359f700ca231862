/*
 * Animates a Text holding an integer from its displayed value to a new one over about 0.2 seconds.
 * SetNumber parses the current text, stops any running animation and starts ShowScore, which lerps
 * in steps of one sixtieth of a second and finally writes the exact target.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UINumericChange : MonoBehaviour
{
	Text textField;

	Coroutine ShowTotalScore;

	void Awake()
	{
		textField = GetComponent<Text>();
		textField.text = "0";
	}

	public void SetNumber(int number)
	{
		if(textField == null)
		{
			textField = GetComponent<Text>();
			textField.text = "0";
		}

		int showNumber = int.Parse(textField.text);

		if(showNumber == number)
		{
			return;
		}

        if (ShowTotalScore != null)
        {
			StopCoroutine(ShowTotalScore);
		}
		
		ShowTotalScore = StartCoroutine(ShowScore(showNumber, number));
	}

	IEnumerator ShowScore(int current, int number)
    {
		float time = 0;

		while (true)
		{
				int nowshowvalue = (int)Mathf.Lerp(current, number, time / 0.2f);
				textField.text = nowshowvalue.ToString();

				time += 0.016666f;

				if (time > 0.2f)
				{
					break;
				}

				yield return new WaitForSeconds(0.016666f);
		}

		textField.text = number.ToString();
	}
}
