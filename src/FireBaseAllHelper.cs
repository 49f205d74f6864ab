/*
 * Sets up Firebase analytics, email authentication and the realtime database, and copies the saved
 * UserData to and from the database. Start checks the SDK dependencies and calls
 * InitializeFirebase either directly or, after an async fix, through the main-thread dispatcher.
 * Until that happens, auth and reference are null and calls that use them fail. Account calls
 * chain async tasks into handler methods that log each outcome. A successful sign-in backs up the
 * data under the account's id and then signs out. Keys read in Update trigger these calls by hand,
 * and the analytics methods log events with fixed or given parameters.
 */
using UnityEngine;
using System;

using Firebase;
using Firebase.Auth;
using Firebase.Analytics;
using Firebase.Database;
using Firebase.Unity.Editor;
using System.Threading.Tasks;

[System.Serializable]
public class FireBaseAllHelper : GALSAROSingletonMonoBehaviour<FireBaseAllHelper>
{
    public FirebaseAuth auth;

    public FirebaseUser user;

    public DatabaseReference reference;

	private string email = "player@mail.example";
	private string pass = "PASSWORD_PLACEHOLDER";


    Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;

    protected override void Awake()
    {
        // A copy made by loading the scene again is destroyed, so only the first handles keys.
        base.Awake();
        // Keeps this object, with its auth subscription and database reference, alive across scene
        // loads.
        DontDestroyOnLoad(this);      
    }

    // Use this for initialization
    void Start ()
    {
        // Called first so that the dispatcher used by the Firebase continuations is ready when
        // they run.
        UnityThreadHelper.EnsureHelper();
        dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
        if (dependencyStatus != Firebase.DependencyStatus.Available)
        {
            // On this path the recheck runs inside a task continuation, which hands
            // InitializeFirebase to the main thread for its Unity calls.
            Firebase.FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
                {
                    dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
                    if (dependencyStatus == Firebase.DependencyStatus.Available)
                    {
                        UnityThreadHelper.Dispatcher.Dispatch(InitializeFirebase);
                    }
                    else
                    {
                        Debug.LogError(
                            "Could not resolve all Firebase dependencies: " + dependencyStatus);
                    }
                });
        }
        else
        {
            // The dependencies are already available, so initialization runs at once here on the
            // main thread.
            InitializeFirebase();
        }
    }

    // Update is called once per frame
    void Update ()
    {
	    if (Input.GetKeyDown(KeyCode.C))
        {
            CreateUser();
        }

		if (Input.GetKeyDown(KeyCode.D))
        {
            DeleteUser();
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            Signin();
        }    

        if (Input.GetKeyDown(KeyCode.I))
        {
            BackupUserData("cungduoc2");
        }   

        if (Input.GetKeyDown(KeyCode.R))
        {
            RestoreUserData("cungduoc2");
        }     
    }

    private void InitializeFirebase()
    {
        Debug.Log("Enabling data collection.");
        // Analytics is set up before auth and the database reference exist.
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);

        Debug.Log("Set user properties.");
        // Set the user's sign up method.
        FirebaseAnalytics.SetUserProperty(
            FirebaseAnalytics.UserPropertySignUpMethod,
            "Google");
        // Set the user ID.
        FirebaseAnalytics.SetUserId(SystemInfo.deviceUniqueIdentifier);


        auth = FirebaseAuth.DefaultInstance;
        // From here on, AuthStateChanged runs on the sign-ins and sign-outs made by the methods
        // below.
        auth.StateChanged += AuthStateChanged;

        // Set up the Editor before calling into the realtime database.
        FirebaseApp.DefaultInstance.SetEditorDatabaseUrl("https://game-database.example/"); 

        // Get the root reference location of the database.
        reference = Firebase.Database.FirebaseDatabase.DefaultInstance.RootReference;
    }   

    public void BackupUserData(string userid)
    {
        var userData = UserData.ReadData();
        // Writes the whole UserData as JSON to user-data/<userid>, replacing what was there. The
        // returned task is neither awaited nor checked.
        reference.Child("user-data").Child(userid).SetRawJsonValueAsync(JsonUtility.ToJson(userData));
    }

    private void RestoreUserData(string userid)
    {
        // The continuation may run off Unity's main thread, so only the JSON parsing happens there
        // and the save is dispatched to the main thread.
        reference.Child("user-data").Child(userid).GetValueAsync().ContinueWith(task =>
            {
                // IsFaulted is tested first because a faulted task also reports IsCompleted.
                if (task.IsFaulted)
                {
                    Debug.Log("fail " + task.Exception.ToString());
                }
                else if (task.IsCompleted)
                {
                    Firebase.Database.DataSnapshot snapshot = task.Result;
                    Debug.Log(snapshot.GetRawJsonValue());
                        UserData userData = JsonUtility.FromJson<UserData>(snapshot.GetRawJsonValue());
                        UnityThreadHelper.Dispatcher.Dispatch(() =>
                            {
                                UserData.SaveData(userData);
                            });
               
                }
            });
    }

    public void CreateUser()
    {
        Debug.Log(String.Format("Attempting to create user {0}...", email));

        // The account is created with the credentials held in the fields. HandleCreateResult logs
        // the result and signs out.
        auth.CreateUserWithEmailAndPasswordAsync(email, pass).ContinueWith(HandleCreateResult);
    }

    public void DeleteUser()
    {
        Debug.Log(String.Format("Attempting to delete user {0}...", email));

        // Sign into the account so that the currently logged in user can be deleted.
        auth.SignInWithEmailAndPasswordAsync(email,pass).ContinueWith(
          HandleDeleteSigninResult);
    }

    /// <summary>
    /// Runs after the sign-in started by DeleteUser. Only a successful sign-in goes on to delete
    /// auth.CurrentUser, which is the account just signed in.
    /// </summary>
    void HandleDeleteSigninResult(Task<FirebaseUser> authTask)
    {
        if (authTask.IsCanceled)
        {
            Debug.Log("Delete signin canceled.");
            return;
        }
        if (authTask.IsFaulted)
        {
            Debug.Log("Delete signin encountered an error while signing in.");
            Debug.Log(authTask.Exception.ToString());
            return;
        }

        auth.CurrentUser.DeleteAsync().ContinueWith(HandleDeleteResult);
        Debug.Log("Signed in - deleting user.");
    }

    void HandleDeleteResult(Task authTask)
    {
        if (authTask.IsCanceled)
        {
            Debug.Log("Delete canceled.");
        }
        else if (authTask.IsFaulted)
        {
            Debug.Log("Delete encountered an error while signing in.");
            Debug.Log(authTask.Exception.ToString());
        }
        else if (authTask.IsCompleted)
        {
            Debug.Log("Delete completed.");
        }
    }

    public void Signin ()
    {
        Debug.Log(String.Format("Attempting to sign in as {0}...", email));
        auth.SignInWithEmailAndPasswordAsync(email,pass).ContinueWith(HandleSigninResult);
    }

    // Handle completion of the sign in call.
    void HandleSigninResult(Task<FirebaseUser> authTask)
    {
        if (authTask.IsCanceled)
        {
            Debug.Log("SignIn canceled.");
            return;
        }
        if (authTask.IsFaulted)
        {
            Debug.Log("Login encountered an error.");
            Debug.Log(authTask.Exception.Message);
            return;
        }

        Debug.Log("Login completed. userid: " +auth.CurrentUser.UserId+ " ProviderId: "+auth.CurrentUser.ProviderId);
        BackupUserData(auth.CurrentUser.UserId);
        Debug.Log("Signing out.");
        auth.SignOut();
    }

    void HandleCreateResult(Task<FirebaseUser> authTask)
    {
        if (authTask.IsCanceled) {
            Debug.Log("User Creation canceled.");
            return;
        }
        if (authTask.IsFaulted) {
            Debug.Log("User Creation encountered an error.");
            Debug.Log(authTask.Exception.ToString());
            return;
        }

        Debug.Log("User Creation completed.");
        // CurrentUser is checked before its details are logged, and the account is signed out
        // either way.
        if(auth.CurrentUser != null)
        {
            Debug.Log(String.Format("User Info: {0}   {1}", auth.CurrentUser.Email , auth.CurrentUser.ProviderId));
        }
        Debug.Log("Signing out.");
        auth.SignOut();
    }
  
    // Track state changes of the auth object.
    void AuthStateChanged(object sender, System.EventArgs eventArgs)
    {
        // Compares against the cached user so that only real changes log. A switch straight from
        // one user to another logs nothing but still updates the cache.
        if (auth.CurrentUser != user) {
            if(user == null && auth.CurrentUser != null)
            {
                Debug.Log("Signed in " + auth.CurrentUser.DisplayName);            
            }
            else if (user != null && auth.CurrentUser == null)
            {
                Debug.Log("Signed out " + user.DisplayName);   
            }
            user = auth.CurrentUser;
        }
    }

    // Log an event with no parameters.
    public void AnalyticsLogin()
    {
        Debug.Log("Logging a login event.");
        Firebase.Analytics.FirebaseAnalytics.LogEvent(
        Firebase.Analytics.FirebaseAnalytics.EventLogin);
    }

    // Log an event with a string parameter.
    public void AnalyticsLogEvent(string screen, string paramname="", string value="")
    {
        Debug.Log("Logging a login event.");
        // A parameter is sent only when both paramname and value are non-empty; otherwise the
        // event is logged by name alone. Passing null for either throws on Length.
        if(paramname.Length>0 && value.Length>0)
        {
            Firebase.Analytics.FirebaseAnalytics.LogEvent(screen, paramname, value);
        }
        else
        {
            Firebase.Analytics.FirebaseAnalytics.LogEvent(screen);
        }

    }

    // Log an event with multiple parameters.
    public void AnalyticsBeginTutorial(int level)
    {
        Debug.Log("Logging a tutorial event.");
        // Attaches the level as an integer parameter named "level" to the standard tutorial-begin
        // event, and AnalyticsEndTutorial does the same for completion.
        Firebase.Analytics.FirebaseAnalytics.LogEvent(
        Firebase.Analytics.FirebaseAnalytics.EventTutorialBegin,
        new Firebase.Analytics.Parameter("level", level));
    }
    // Log an event with multiple parameters.
    public void AnalyticsEndTutorial(int level)
    {
        Debug.Log("Logging a tutorial event.");
        Firebase.Analytics.FirebaseAnalytics.LogEvent(
        Firebase.Analytics.FirebaseAnalytics.EventTutorialComplete,
        new Firebase.Analytics.Parameter("level", level));
    }
}
