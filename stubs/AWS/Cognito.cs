// Stand-in for the AWS Mobile SDK for Unity (Amazon.CognitoIdentity): identity ids handed out by the stand-in server (StubHost.ServerData), one per login (provider and its user); the phone keeps the id it last had for each pool (DeviceData).
using System;
using System.Collections.Generic;
using System.Threading;
using Amazon.Runtime;
using Amazon.Runtime.Internal;
using StubHost;

namespace Amazon.CognitoIdentity
{
    public class IdentityState
    {
        public string IdentityId { get; }
        public string LoginProvider { get; }
        public string LoginToken { get; }
        public bool FromCache { get; }
        public bool LoginSpecified => !string.IsNullOrEmpty(LoginProvider) && !string.IsNullOrEmpty(LoginToken);

        public IdentityState(string identityId, bool fromCache) { IdentityId = identityId; FromCache = fromCache; }
        public IdentityState(string identityId, string loginProvider, string loginToken, bool fromCache) : this(identityId, fromCache)
        {
            LoginProvider = loginProvider;
            LoginToken = loginToken;
        }
    }

    public class IdentityChangedArgs : EventArgs
    {
        public string OldIdentityId { get; }
        public string NewIdentityId { get; }
        public IdentityChangedArgs(string oldIdentityId, string newIdentityId) { OldIdentityId = oldIdentityId; NewIdentityId = newIdentityId; }
    }

    public class AmazonCognitoIdentityResult<T>
    {
        public T Response { get; internal set; }
        public Exception Exception { get; internal set; }
        public object State { get; internal set; }
    }

    public delegate void AmazonCognitoIdentityCallback<T>(AmazonCognitoIdentityResult<T> result);

    public class CognitoAWSCredentials : AWSCredentials
    {
        public string IdentityPoolId { get; }
        public RegionEndpoint Region { get; }
        public event EventHandler<IdentityChangedArgs> IdentityChangedEvent;

        readonly Dictionary<string, string> logins = new Dictionary<string, string>();
        string identityId;
        ImmutableCredentials credentials;
        readonly object fetching = new object();

        public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region)
        {
            IdentityPoolId = identityPoolId;
            Region = region;
        }

        // The id already known (null before the first fetch): what the sync manager files datasets under.
        internal string CurrentIdentityId => identityId;

        public void AddLogin(string providerName, string token)
        {
            logins[providerName] = token;
            identityId = null;
            credentials = null;
        }

        public void Clear()
        {
            logins.Clear();
            ClearIdentityCache();
            ClearCredentials();
        }

        public void ClearCredentials() { credentials = null; }

        // Forgets the id, and the id this device keeps for the pool: the next fetch hands out a fresh one.
        public void ClearIdentityCache()
        {
            identityId = null;
            lock (ServerData.Lock) DeviceData.Section("identities").Remove(IdentityPoolId ?? "");
            DeviceData.Save();
        }

        // The providers' own records of the tokens they issued (provider → the section that maps a token to its user).
        static readonly Dictionary<string, string> Issuers = new Dictionary<string, string> { ["graph.facebook.com"] = "facebook", ["accounts.google.com"] = "google" };

        // The stand-in of the identity service: one id per login (provider and the user its token names), else the one this
        // device keeps for the pool, each made fresh on first use and kept.
        protected virtual IdentityState RefreshIdentity()
        {
            string id;
            lock (ServerData.Lock)
            {
                var section = logins.Count > 0 ? ServerData.Section("cognito", "logins") : DeviceData.Section("identities");
                string key = IdentityPoolId ?? "";
                foreach (var login in logins)
                    key += "|" + login.Key + "|" + ((Issuers.TryGetValue(login.Key, out string issuer) ? (string)ServerData.Section(issuer, "tokens")[login.Value] : null) ?? login.Value);
                id = (string)section[key];
                if (id == null) section[key] = id = Region + ":" + ServerData.NewId();
            }
            ServerData.Save();
            return new IdentityState(id, false);
        }

        // Blocks the calling thread until the id is known (a subclass may wait for the main thread to answer).
        public string GetIdentityId()
        {
            if (identityId != null) return identityId;
            lock (fetching)
            {
                if (identityId != null) return identityId;
                return FetchIdentityId();
            }
        }

        string FetchIdentityId()
        {
            IdentityState state = RefreshIdentity();
            if (state == null || string.IsNullOrEmpty(state.IdentityId))
                throw new AmazonClientException("Unable to get an identity id for pool " + IdentityPoolId);
            if (state.LoginSpecified) logins[state.LoginProvider] = state.LoginToken;
            string old = identityId;
            identityId = state.IdentityId;
            lock (ServerData.Lock) DeviceData.Section("identities")[IdentityPoolId ?? ""] = identityId;   // the phone keeps the pool's id
            DeviceData.Save();
            if (old != identityId)
            {
                credentials = null;
                EventHandler<IdentityChangedArgs> handler = IdentityChangedEvent;
                if (handler != null) MainThread.Post(() => handler(this, new IdentityChangedArgs(old, identityId)));
            }
            return identityId;
        }

        public ImmutableCredentials GetCredentials()
        {
            string id = GetIdentityId();
            if (credentials == null)
                credentials = new ImmutableCredentials(id, ServerData.NewId(), ServerData.NewId());
            return credentials;
        }

        // The fetch runs on a worker thread; the callback comes on the main thread (see MainThread).
        public void GetIdentityIdAsync(AmazonCognitoIdentityCallback<string> callback, AsyncOptions options = null)
        {
            RunAsync(GetIdentityId, callback, options);
        }

        public void GetCredentialsAsync(AmazonCognitoIdentityCallback<ImmutableCredentials> callback, AsyncOptions options = null)
        {
            RunAsync(GetCredentials, callback, options);
        }

        static void RunAsync<T>(Func<T> fetch, AmazonCognitoIdentityCallback<T> callback, AsyncOptions options)
        {
            var thread = new Thread(() =>
            {
                var result = new AmazonCognitoIdentityResult<T> { State = options?.State };
                try { result.Response = fetch(); }
                catch (Exception e) { result.Exception = e; }
                if (callback != null) MainThread.Post(() => callback(result));
            });
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
