// Stand-in for the Facebook SDK (Facebook.Unity): the access token, the delegates and the result interfaces that callers read.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public enum HttpMethod { GET, POST, DELETE }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; }
        public string UserId { get; }
        public DateTime ExpirationTime { get; }
        public IEnumerable<string> Permissions { get; }

        internal AccessToken(string tokenString, string userId, DateTime expirationTime, IEnumerable<string> permissions)
        {
            TokenString = tokenString;
            UserId = userId;
            ExpirationTime = expirationTime;
            Permissions = permissions;
        }
    }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    /// <summary>
    /// Unlike the SDK's interfaces, these expose no AccessToken, ResultList, RequestID, To or
    /// PostId. Those exist only on Result.
    /// </summary>
    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { Texture2D Texture { get; } }
    public interface IAppRequestResult : IResult { }
    public interface IAppInviteResult : IResult { }
    public interface IShareResult : IResult { }

    /// <summary>One answer of the stand-in, for every kind of request; the raw text is the JSON of the dictionary.</summary>
    internal sealed class Result : ILoginResult, IGraphResult, IAppRequestResult, IAppInviteResult, IShareResult
    {
        public string Error { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public string RawResult { get; private set; }
        public bool Cancelled { get; private set; }
        public AccessToken AccessToken { get; set; }
        public IList<object> ResultList { get; set; }
        public Texture2D Texture { get; set; }
        public string RequestID { get; set; }
        public IEnumerable<string> To { get; set; }
        public string PostId { get; set; }

        public static Result Success(Dictionary<string, object> answer) =>
            new Result { ResultDictionary = answer, RawResult = MiniJSON.Json.Serialize(answer) };

        public static Result Cancel() =>
            new Result { Cancelled = true, ResultDictionary = new Dictionary<string, object> { { "cancelled", true } }, RawResult = "{\"cancelled\":true}" };

        public static Result Failure(string error) =>
            new Result { Error = error, ResultDictionary = new Dictionary<string, object>(), RawResult = "{\"error\":" + MiniJSON.Json.Serialize(error) + "}" };
    }
}
