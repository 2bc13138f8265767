/*
 * Declares the internal contract for the object that requests Google sign-in tokens for a Play
 * Games session. The Set methods and AddOauthScopes record what to ask for, and the configuring
 * calls belong before FetchTokens. NeedsToRun reports whether that request still needs a sign-in
 * pass, FetchTokens performs it, and the three getters return what was obtained.
 * GetAnotherServerAuthCode works on its own and delivers a fresh code through its callback.
 */
namespace GooglePlayGames
{
    using System;

    /// <summary>
    /// A service that provides access to authentication tokens.  This should be used
    /// to get server auth codes, used by game servers to perform additional authentication.
    /// This class is responsible for all the plumbing required to get the initial
    /// authentication with the server side auth code.  Names of scopes all start with
    /// https://www.googleapis.com
    /// </summary>
    internal interface TokenClient
    {
        /// <summary>
        /// Gets the email address of the current user(needs the https://www.googleapis.com/auth/userinfo.email
        /// scope)
        /// </summary>
        /// <returns>The email.</returns>
        string GetEmail();

        /// <summary>
        /// Gets an OAuth 2.0 access token(needs the https://www.googleapis.com/auth/plus.login
        /// scope).  This token is short lived and may be used to call other services on behalf of
        /// the user.
        /// </summary>
        /// <returns>The OAuth 2.0 access token.</returns>
        string GetAuthCode();

        /// <summary>
        /// Gets an OAuth 2.0 ID token(id tokens are JSON web tokens and need no scopes). 
        /// </summary>
        /// <returns>The OAuth 2.0 ID token.</returns>
        string GetIdToken();

        /// <summary>
        /// Gets the authorization code, may show UI to the user if they are not authenticated yet.
        /// </summary>
        /// <param name="reAuthenticateIfNeeded">If <c>true</c>, the system will attempt to
        /// authenticate the user if not already signed in.</param>
        /// <param name="callback">A callback which will be invoked when the auth code is
        /// available or if retrieving it fails.</param>
        void GetAnotherServerAuthCode(bool reAuthenticateIfNeeded, Action<string> callback);

        /// <summary>
        /// Signout from the google service and delete any cached tokesn.  Note that error messages
        /// may occur if the UI is not showing.  Specifically "Unable to launch the uri".
        /// </summary>
        void Signout();

        /// <summary>
        /// Sets whether to request an server side access code(used by your game server to do
        /// additional validation of the server).
        /// </summary>
        /// <param name="flag">If set to <c>true</c> request a server code on login.</param>
        /// <param name="forceRefresh">If set to <c>true</c> ensure that a new server code is
        /// generated each time.</param>
        void SetRequestAuthCode(bool flag, bool forceRefresh);

        /// <summary>
        /// Sets whether to request an email address
        /// </summary>
        /// <param name="flag">If set to <c>true</c> request email.</param>
        void SetRequestEmail(bool flag);

        /// <summary>
        /// Sets whether to request ID token for signing in
        /// </summary>
        /// <param name="flag">If set to <c>true</c> request a ID token on login.</param>
        void SetRequestIdToken(bool flag);

        /// <summary>
        /// Sets the Web Client ID for authentication.  This is only needed if the server does not
        /// use the client ID configured in the google-services.xml file.
        /// </summary>
        /// <param name="webClientId">Web Client Identifier.</param>
        void SetWebClientId(string webClientId);

        /// <summary>
        /// Sets the account name when logging in.
        /// </summary>
        /// <param name="accountName">Account name.</param>
        void SetAccountName(string accountName);

        /// <summary>
        /// Adds a list of scopes that will be needed when logging in. Each scope should be the full
        /// url such as https://www.googleapis.com/auth/plus.login.  If multiple requests are made for the same
        /// scope, only one will be used.  If a scope is already granted, it will not request it from the user.
        /// </summary>
        /// <param name="scopes">The Scopes target.</param>
        void AddOauthScopes(params string[] scopes);

        /// <summary>
        /// Sets a flag to not show popups when logging in.
        /// </summary>
        /// <param name="flag">If set to <c>true</c> flag.</param>
        void SetHidePopups(bool flag);

        /// <summary>
        /// Gets a value indicating whether this <see cref="GooglePlayGames.TokenClient"/>
        /// needs to run.  If true, the user has provided some scopes and if not signed in, signin
        /// should be run again.
        /// </summary>
        /// <value><c>true</c> if needs to run; otherwise, <c>false</c>.</value>
        bool NeedsToRun();

        /// <summary>
        /// Runs the token request configured by the setters and reports back through callback with
        /// an int; what each int means is set by the implementing class.
        /// </summary>
        void FetchTokens(Action<int> callback);
    }
}
