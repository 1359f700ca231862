/*
 * Wraps Google Play Games through Unity's Social API and the plugin's saved-games client.
 * InitializeGPGS configures and activates the platform once, then a coroutine waits a second and
 * calls LoginGPGS, whose answer reaches the caller through login_Result. Profile getters,
 * leaderboards and achievements act on the authenticated local user. Cloud saves are chains of
 * callbacks: either the selection UI path (ShowSelectUI, OnSavedGameSelected, OpenSavedGame,
 * OnSavedGameOpened) or the fixed-slot SaveGameData and LoadGameData overloads. Both paths end in
 * the same commit and read methods and report through the shared saveDataCallback and
 * loadDataCallback fields.
 */
using UnityEngine;
using System.Collections;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using System;
using System.Text;

public class GooglePlayGame : MonoBehaviourSingleton<GooglePlayGame>
{
    /// <summary>
    /// LoginGPGS stores this and LoginCallBackGPGS calls it; a second login before the first
    /// answers replaces it, so only the newest caller hears back.
    /// </summary>
    Action<bool> login_Result = null;

    /// <summary>
    /// InitializeGPGS and LogoutGPGS clear this and only LoginCallBackGPGS sets it; IsLogin asks
    /// Social directly instead of reading it.
    /// </summary>
    public bool bLogin { get; set; }

    /// <summary>
    /// Gates only the leaderboard UI, the achievement UI and the score report; achievement progress
    /// and saves ignore it.
    /// </summary>
    public bool useGooglePlayGame = true;

    /// <summary>
    /// Keeps InitializeInstance and Activate to one run per component, so later InitializeGPGS
    /// calls go straight to login.
    /// </summary>
    bool initialize = false;

    /// <summary>
    /// The single cloud slot used by the public SaveGameData and LoadGameData overloads; the
    /// selection UI can pick other files.
    /// </summary>
    const string saveFileName = "jumpingninabattle_save";

    /// <summary>
    /// 1 means load and 2 means save; ShowSelectUI sets it and OnSavedGameOpened reads it, so at 0
    /// an opened file is left untouched.
    /// </summary>
    int saveLoadType = 0;

    Action<int> saveDataCallback = null;
    Action<string> loadDataCallback = null;

    /// <summary>
    /// Replaced only when LoadAchievements gets a non-empty array, so an empty reply keeps the
    /// earlier data.
    /// </summary>
    IAchievement[] achievementData;

    public string loadedData { get; private set; }

    // Use this for initialization
    void Start()
    {
    }

    public void InitializeGPGS(System.Action<bool> callback)
    {
        bLogin = false;

        if (!initialize)
        {
            // Saved games are switched on here because every save and load method below goes
            // through PlayGamesPlatform.Instance.SavedGame.
            GooglePlayGames.PlayGamesPlatform.InitializeInstance(new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
                 .EnableSavedGames() // Sets enabling saved games to true (or false)
                .Build());
            GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
            GooglePlayGames.PlayGamesPlatform.Activate();
            
            UnityEngine.Debug.Log("PlayGamesPlatform Init ");
            initialize = true;
        }
        StartCoroutine(Login(callback));
    }

    IEnumerator Login(Action<bool> result)
    {
        // WaitForSeconds counts scaled time, so with Time.timeScale at 0 the login never starts.
        yield return new WaitForSeconds(1.0f);
        LoginGPGS(result);
    }

    public void LoginGPGS(Action<bool> result)
    {
        login_Result = result;

        // When the user is already authenticated, the callback gets true at once and bLogin is
        // left as it was.
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate(LoginCallBackGPGS);
        }
        else
        {
            if (login_Result != null)
            {
                login_Result(true);
            }
        }
    }

    public void LoginCallBackGPGS(bool result, string message)
    {
        bLogin = result;

        UnityEngine.Debug.Log("LoginCallBackGPGS " + result.ToString() + " " + message);

        if (login_Result != null)
        {
            login_Result(result);
        }
    }

    /// <summary>
    /// Does nothing when the user is not authenticated; the cast relies on Social.Active being the
    /// Play Games platform activated in InitializeGPGS.
    /// </summary>
    public void LogoutGPGS()
    {
        if (Social.localUser.authenticated)
        {
            ((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
            bLogin = false;
        }
    }

    /// <summary>
    /// Returns null when the user is not authenticated; GetUserName and GetUserID follow the same
    /// rule, so callers must check for null.
    /// </summary>
    public Texture2D GetImageGPGS()
    {
        if (Social.localUser.authenticated)
        {
            return Social.localUser.image;
        }
        return null;
    }

    public string GetUserName()
    {
        if (Social.localUser.authenticated)
        {
            return Social.localUser.userName;
        }
        return null;
    }

    public string GetUserID()
    {
        if (Social.localUser.authenticated)
        {
            return Social.localUser.id;
        }
        return null;
    }

    public bool IsLogin()
    {
        return Social.localUser.authenticated;
    }

    /// <summary>
    /// 리더보드
    /// </summary>
    public void ShowLeaderBoard()
    {
        if (!useGooglePlayGame)
        {
            return;
        }
        Social.ShowLeaderboardUI();
    }

    /// <summary>
    /// 업적
    /// </summary>
    public void ShowAchievementUI()
    {
        if (!useGooglePlayGame)
        {
            return;
        }
        Social.ShowAchievementsUI();
    }

    IEnumerator LoadAchievements()
    {
        // Waits two seconds of scaled time before asking for achievements, and the reply arrives
        // later in the callback.
        yield return new WaitForSeconds(2.0f);

        Social.LoadAchievements(achievements =>
        {
            if (achievements.Length > 0)
            {

                achievementData = achievements;
            }
            else
            {
                UnityEngine.Debug.Log("No achievements returned");
            }
        });
    }

    /// <summary>
    /// 리더보드 커스텀 팝업을 원하면 작업
    /// </summary>
    public void SpecialShowLeaderBoard()
    {

    }

    /// <summary>
    /// 점수 갱신
    /// </summary>
    /// <param name="score"></param>
    public void SendBoardScore(int score)
    {
        if (!useGooglePlayGame)
        {
            return;
        }
        // The report runs asynchronously and its success flag is not used.
        Social.ReportScore(score, "ID", success =>
        {
        });
    }

    /// <summary>
    /// 업적 갱신.
    /// </summary>
    /// <param name="key"></param>
    public void SetAchievemntGame(string key)
    {
        // Progress 100 marks the achievement complete in one step; unlike the UI and score calls,
        // this does not check useGooglePlayGame.
        Social.ReportProgress(key, 100.0f, success =>
        {
        });
    }

    /// <summary>
    /// Saves are stored as UTF-8 bytes and BytesToString decodes them the same way, so any string
    /// round-trips.
    /// </summary>
    private byte[] StringToBytes(string stringToConvert)
    {
        return Encoding.UTF8.GetBytes(stringToConvert);
    }

    private string BytesToString(byte[] bytes)
    {
        return Encoding.UTF8.GetString(bytes);
    }

    public void ShowSelectUI(bool load)
    {
        uint maxNumToDisplay = 10;
        // Creating a new save is offered only when saving, deleting is never allowed, and at most
        // 10 saves are listed.
        bool allowCreateNew = !load;
        bool allowDelete = false;
        string selectText = "";

        if (load == true)
        {
            selectText = "Select Load Game";
            saveLoadType = 1;
        }
        else
        {
            selectText = "Select Save Game";
            saveLoadType = 2;
        }

        GooglePlayGames.PlayGamesPlatform.Instance.SavedGame.ShowSelectSavedGameUI(selectText,
            maxNumToDisplay,
            allowCreateNew,
            allowDelete,
            OnSavedGameSelected);
    }

    /// <summary>
    /// Only SavedGameSelected goes on; a cancel or an error ends the chain without calling any save
    /// or load callback.
    /// </summary>
    private void OnSavedGameSelected(GooglePlayGames.BasicApi.SavedGame.SelectUIStatus status, GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata game)
    {
        if (status == GooglePlayGames.BasicApi.SavedGame.SelectUIStatus.SavedGameSelected)
        {
            OpenSavedGame(game);
        }
    }

    private void OpenSavedGame(GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata game)
    {
        GooglePlayGames.BasicApi.SavedGame.ISavedGameClient savedGameClient = GooglePlayGames.PlayGamesPlatform.Instance.SavedGame;
        string fileName = game.Filename;

        // An empty file name is replaced by one built from whole seconds since a fixed UTC epoch;
        // for example, 86400 seconds elapsed gives "SaveFileName_86400".
        if (fileName == "")
        {
            int curTime = (int)(DateTime.UtcNow - new DateTime(2018, 1, 1)).TotalSeconds;
            fileName = "SaveFileName_" + curTime.ToString();
        }

        // Reads from cache or network, and on a conflict keeps the version with the longest
        // playtime; a failed open reaches neither callback.
        savedGameClient.OpenWithAutomaticConflictResolution(fileName,
            GooglePlayGames.BasicApi.DataSource.ReadCacheOrNetwork,
            GooglePlayGames.BasicApi.SavedGame.ConflictResolutionStrategy.UseLongestPlaytime,
            OnSavedGameOpened);
    }

    private void OnSavedGameOpened(GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus status, GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata game)
    {
        if (status == GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus.Success)
        {
            if (saveLoadType == 1)
            {
                // handle reading or writing of saved game.
                LoadGameData(game);
            }
            else if (saveLoadType == 2)
            {
                // Saving through the selection UI writes the current user data and reports through
                // whatever saveDataCallback the last fixed-slot SaveGameData call stored.
                string saveData = Immortal<UserDataManager>.instance.GetUserInfoSaveData();

                SaveGameData(saveData, game);

            }
        }
    }

    /// <summary>
    /// Calls loadDataCallback with the decoded string, or with null when the read fails or returns
    /// no data, so null covers both an empty slot and an error.
    /// </summary>
    private void LoadGameData(GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata game)
    {
        GooglePlayGames.PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game, (status, data) =>
        {
            if (status == GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus.Success)
            {
                if (data != null)
                {
                    string loadData = BytesToString(data);

                    if (loadDataCallback != null)
                    {
                        loadDataCallback(loadData);
                    }
                }
                else
                {
                    if (loadDataCallback != null)
                    {
                        loadDataCallback(null);
                    }
                    // data가 NULL 일경우 로드할 데이터가 없다는 뜻. 
                }
            }
            else
            {
                if (loadDataCallback != null)
                {
                    loadDataCallback(null);
                }
            }
        });
    }
    
    /// <summary>
    /// Commits the bytes with a new description holding the local save time, then calls
    /// saveDataCallback with 1 on success or 0 otherwise.
    /// </summary>
    private void SaveGameData(string saveData, GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata metaData)
    {
        // 파일에 BinaryData를 넣고
        byte[] convertedData = StringToBytes(saveData);

        // 부가 정보를 생성한다.
        GooglePlayGames.BasicApi.SavedGame.ISavedGameClient savedGameClient = GooglePlayGames.PlayGamesPlatform.Instance.SavedGame;

        GooglePlayGames.BasicApi.SavedGame.SavedGameMetadataUpdate.Builder builder = new GooglePlayGames.BasicApi.SavedGame.SavedGameMetadataUpdate.Builder()
            .WithUpdatedDescription("Saved game at " + System.DateTime.Now);

        GooglePlayGames.BasicApi.SavedGame.SavedGameMetadataUpdate updatedMetadata = builder.Build();

        // CommitUpdate를 호출
        savedGameClient.CommitUpdate(metaData,
                updatedMetadata,
                convertedData,
                (GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus status, GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata committedMetadata) =>
                {
                    if (status == GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus.Success)
                    {
                        if (saveDataCallback != null)
                        {
                            saveDataCallback(1);
                        }
                    }
                    else
                    {
                        // handle error
                        if (saveDataCallback != null)
                        {
                            saveDataCallback(0);
                        }
                    }
                });
    }

    /// <summary>
    /// Opens the fixed slot, then hands the metadata to the private overload, which is picked by
    /// its second argument type; an open failure reports 0 here.
    /// </summary>
    public void SaveGameData(string gameData, Action<int> result)
    {
        saveDataCallback = result;

        GooglePlayGames.PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(saveFileName,
            GooglePlayGames.BasicApi.DataSource.ReadCacheOrNetwork,
            GooglePlayGames.BasicApi.SavedGame.ConflictResolutionStrategy.UseLongestPlaytime,
            (GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus status, GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata metaData) =>
            {
                if (status == GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus.Success)
                {
                    SaveGameData(gameData, metaData);
                }
                else if (saveDataCallback != null)
                {
                    saveDataCallback(0);
                }
            });
    }

    /// <summary>
    /// Opens the fixed slot and reads it through the private LoadGameData overload; an open failure
    /// reports null.
    /// </summary>
    public void LoadGameData(Action<string> result)
    {
        loadDataCallback = result;

        GooglePlayGames.PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(saveFileName,
            GooglePlayGames.BasicApi.DataSource.ReadCacheOrNetwork,
            GooglePlayGames.BasicApi.SavedGame.ConflictResolutionStrategy.UseLongestPlaytime,
            (GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus status, GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata metadata) =>
                {
                    if (status == GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus.Success)
                    {
                        LoadGameData(metadata);
                    }
                    else if (loadDataCallback != null)
                    {
                        loadDataCallback(null);
                    }
                });
    }
}
