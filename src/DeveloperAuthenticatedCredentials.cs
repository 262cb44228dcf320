/*
 * Supplies Cognito credentials for a developer-authenticated identity: when the SDK asks for a
 * refresh, a coroutine posts the login alias to a token endpoint and builds an IdentityState from
 * the returned identity id and token. RefreshIdentity blocks its calling thread until that
 * coroutine, run on Unity's main thread, hands the state back through a callback. If there is no
 * connection or the response cannot be read, an empty state is returned.
 */
using ThirdParty.Json.LitJson;
using UnityEngine;
using System.Threading;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text;
using Amazon.CognitoIdentity;
using Amazon;


public class DeveloperAuthenticatedCredentials : CognitoAWSCredentials
{
    private const string IDENTITY_POOL = "ap-south-1:00000000-0000-0000-0000-000000000000";
    private const string PROVIDER_NAME = "login.example.provider";
    private static readonly RegionEndpoint REGION =  RegionEndpoint.APSouth1;
    private string login;
    public DeveloperAuthenticatedCredentials(string loginAlias) : base(IDENTITY_POOL, REGION)
    {
        login = loginAlias;
    }

    protected override IdentityState RefreshIdentity()
    {
        IdentityState state = null;
        ManualResetEvent waitLock = new ManualResetEvent(false);
        // The request coroutine is dispatched to the main thread; the callback stores the state
        // and releases the waiting thread.
        MainThreadDispatcher.ExecuteCoroutineOnMainThread(ContactProvider(delegate (IdentityState s) {
        state = s;
        waitLock.Set();
    }));
        // Waits until the callback fires, which every path in ContactProvider reaches.
        waitLock.WaitOne();
        return state;
    }
    IEnumerator ContactProvider(Action<IdentityState> callback)
    {
        // This empty state is what gets returned when there is no connection.
        IdentityState state = new IdentityState (string.Empty, PROVIDER_NAME, string.Empty, false);
        if (DynamoDBInitializerScript.instance.CheckInternetConnection (false)) {

			string PostData = "{\"PID\":\"" + login + "\",\"action\":\"tokengeneration\"}";
			Dictionary<string, string> headers = new Dictionary<string, string> ();
			headers.Add ("Content-Type", "application/json");
			byte[] pData = Encoding.ASCII.GetBytes (PostData.ToCharArray ());
			WWW download = new WWW ("https://api.game-backend.example/dev/tokengeneration", pData, headers);
			yield return download;

			try {
				string transactionInfo = download.text;
				JsonData jsonData = JsonMapper.ToObject (transactionInfo);
				// Expects a body shaped like
				// {"tokengeneration":{"data":{"IdentityId":...,"Token":...}}}; bad JSON or a
				// missing key throws into the catch.
				string loginID = jsonData ["tokengeneration"] ["data"] ["IdentityId"].ToString();
				string token = jsonData ["tokengeneration"] ["data"] ["Token"].ToString ();
				state = new IdentityState (loginID, PROVIDER_NAME, token, false);

				callback (state);
			}
			catch (Exception) {
				// Any failure yields an empty identity and token instead of propagating the
				// exception.
				state = new IdentityState(string.Empty, PROVIDER_NAME, string.Empty, false);
				callback(state);
			}
		}
        else
        {
            callback(state);
        }
    }
}
