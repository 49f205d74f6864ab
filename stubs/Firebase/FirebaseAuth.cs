// Stand-in for the Firebase Auth plug-in: a sign-in service with its users kept in memory.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Auth
{
    public class FirebaseUser
    {
        internal readonly FirebaseAuth Auth;
        internal readonly string Password;

        internal FirebaseUser(FirebaseAuth auth, string userId, string email, string password)
        {
            Auth = auth;
            UserId = userId;
            Email = email;
            Password = password;
            // DisplayName is the part of the email before "@" in this stub, while Firebase leaves
            // a new email account's display name empty until a profile update sets it.
            DisplayName = email.Split('@')[0];
        }

        public string UserId { get; }
        public string ProviderId { get { return "Firebase"; } }
        public string Email { get; }
        public string DisplayName { get; }

        /// <summary>Removes the account; signs it out if it was signed in.</summary>
        public Task DeleteAsync()
        {
            return Auth.Delete(this);
        }
    }

    public class FirebaseAuth
    {
        static FirebaseAuth()
        {
            // A fresh service per test: no users, nobody signed in, no listeners.
            UnityPlayer.Resetting += () => DefaultInstance = new FirebaseAuth();
        }

        public static FirebaseAuth DefaultInstance { get; private set; } = new FirebaseAuth();

        private readonly Dictionary<string, FirebaseUser> users =
            new Dictionary<string, FirebaseUser>(StringComparer.OrdinalIgnoreCase);
        private int createdCount;

        /// <summary>Raised whenever CurrentUser changes.</summary>
        public event EventHandler StateChanged;

        public FirebaseUser CurrentUser { get; private set; }

        /// <summary>Creates the account and signs it in; fails if the email is taken.</summary>
        public Task<FirebaseUser> CreateUserWithEmailAndPasswordAsync(string email, string password)
        {
            // This stub does not check the email's form or the password's length, unlike Firebase,
            // which rejects malformed emails and passwords under six characters.
            if (users.ContainsKey(email))
                return Fail("The email address is already in use by another account.");

            createdCount++;
            var user = new FirebaseUser(this, "uid-" + createdCount, email, password);
            users.Add(email, user);
            SetCurrentUser(user);
            return Task.FromResult(user);
        }

        public Task<FirebaseUser> SignInWithEmailAndPasswordAsync(string email, string password)
        {
            FirebaseUser user;
            if (!users.TryGetValue(email, out user))
                return Fail("There is no user record corresponding to this identifier.");
            if (user.Password != password)
                return Fail("The password is invalid.");

            SetCurrentUser(user);
            return Task.FromResult(user);
        }

        public void SignOut()
        {
            SetCurrentUser(null);
        }

        internal Task Delete(FirebaseUser user)
        {
            if (!users.Remove(user.Email))
                return Task.FromException(new FirebaseException("There is no user record corresponding to this identifier."));
            if (CurrentUser == user)
                SetCurrentUser(null);
            return Task.CompletedTask;
        }

        private void SetCurrentUser(FirebaseUser user)
        {
            if (CurrentUser == user)
                return;
            CurrentUser = user;
            if (StateChanged != null)
                StateChanged(this, EventArgs.Empty);
        }

        private static Task<FirebaseUser> Fail(string message)
        {
            return Task.FromException<FirebaseUser>(new FirebaseException(message));
        }
    }
}
