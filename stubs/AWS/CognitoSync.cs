// Stand-in for the AWS Mobile SDK for Unity (Amazon.CognitoSync.SyncManager): datasets of records per identity, the phone's local copy (DeviceData) and the server's copy (StubHost.ServerData).
using System;
using System.Collections.Generic;
using System.Threading;
using Amazon.CognitoIdentity;
using Amazon.Runtime.Internal;
using Newtonsoft.Json.Linq;
using StubHost;

namespace Amazon.CognitoSync.SyncManager
{
    /// <summary>
    /// Only the key, value, sync count and modified flag are kept here, while the SDK's Record also
    /// carries modification dates and a deleted flag.
    /// </summary>
    public class Record
    {
        public string Key { get; }
        public string Value { get; }
        public long SyncCount { get; }
        public bool IsModified { get; }
        public Record(string key, string value, long syncCount, bool isModified) { Key = key; Value = value; SyncCount = syncCount; IsModified = isModified; }
    }

    public class SyncConflict
    {
        public string Key { get; }
        public Record RemoteRecord { get; }
        public Record LocalRecord { get; }
        public SyncConflict(Record remoteRecord, Record localRecord) { Key = remoteRecord.Key; RemoteRecord = remoteRecord; LocalRecord = localRecord; }
        public Record ResolveWithRemoteRecord() => new Record(Key, RemoteRecord.Value, RemoteRecord.SyncCount, false);
        public Record ResolveWithLocalRecord() => new Record(Key, LocalRecord.Value, RemoteRecord.SyncCount, true);
        public Record ResolveWithValue(string value) => new Record(Key, value, RemoteRecord.SyncCount, true);
    }

    public class SyncSuccessEventArgs : EventArgs
    {
        public List<Record> UpdatedRecords { get; }
        public SyncSuccessEventArgs(List<Record> updatedRecords) { UpdatedRecords = updatedRecords; }
    }

    public class SyncFailureEventArgs : EventArgs
    {
        public Exception Exception { get; }
        public SyncFailureEventArgs(Exception exception) { Exception = exception; }
    }

    public class DatasetMetadata
    {
        public string DatasetName { get; }
        public DatasetMetadata(string datasetName) { DatasetName = datasetName; }
    }

    public class CognitoSyncManager : IDisposable
    {
        readonly CognitoAWSCredentials credentials;

        /// <summary>
        /// The region is ignored here, while the SDK uses it to reach the sync service.
        /// </summary>
        public CognitoSyncManager(CognitoAWSCredentials credentials, RegionEndpoint region) { this.credentials = credentials; }

        public Dataset OpenOrCreateDataset(string datasetName) => new Dataset(datasetName, credentials);

        // Wipes this device's copy of every dataset of the current identity (the server's copy stays).
        public void WipeData()
        {
            // Only the local records are removed here, unlike the SDK's WipeData, which also
            // clears the cached identity id and credentials.
            lock (ServerData.Lock)
            {
                var local = DeviceData.Section("local");
                local.Remove(credentials.CurrentIdentityId ?? Dataset.Unknown);
                local.Remove(Dataset.Unknown);
            }
            DeviceData.Save();
        }

        public void Dispose() { }
    }

    public class Dataset : IDisposable
    {
        internal const string Unknown = "unknown";

        public delegate bool SyncConflictDelegate(Dataset dataset, List<SyncConflict> conflicts);
        public delegate bool DatasetMergedDelegate(Dataset dataset, List<string> datasetNames);

        public event EventHandler<SyncSuccessEventArgs> OnSyncSuccess;
        public event EventHandler<SyncFailureEventArgs> OnSyncFailure;
        public SyncConflictDelegate OnSyncConflict;
        /// <summary>
        /// This is never invoked in this stub, while the SDK calls it when datasets of another
        /// identity were merged into this one.
        /// </summary>
        public DatasetMergedDelegate OnDatasetMerged;

        public DatasetMetadata Metadata { get; }
        readonly CognitoAWSCredentials credentials;

        internal Dataset(string name, CognitoAWSCredentials credentials)
        {
            Metadata = new DatasetMetadata(name);
            this.credentials = credentials;
        }

        // The device's copy: identity -> dataset -> key -> { v: value (null when removed), n: sync count, m: modified }.
        JObject Local(string identity) => DeviceData.Section("local", identity, Metadata.DatasetName);
        // The server's copy: identity -> dataset -> key -> { v, n }.
        JObject Remote(string identity) => ServerData.Section("cognito", "datasets", identity, Metadata.DatasetName);

        JObject Local() => Local(credentials.CurrentIdentityId ?? Unknown);

        public void Put(string key, string value)
        {
            lock (ServerData.Lock)
            {
                var local = Local();
                long n = local[key] is JObject r ? (long)r["n"] : 0;
                local[key] = new JObject { ["v"] = value, ["n"] = n, ["m"] = true };
            }
            DeviceData.Save();
        }

        public string Get(string key)
        {
            lock (ServerData.Lock) return Local()[key] is JObject r ? (string)r["v"] : null;
        }

        // Takes the records a conflict handler chose, as changes of this device made over the server's version.
        public void Resolve(List<Record> remoteRecords)
        {
            lock (ServerData.Lock)
            {
                var local = Local();
                foreach (Record r in remoteRecords)
                    local[r.Key] = new JObject { ["v"] = r.Value, ["n"] = r.SyncCount, ["m"] = r.IsModified };
            }
            DeviceData.Save();
        }

        /// <summary>
        /// This syncs at once here, while the SDK waits until the device has a network connection.
        /// </summary>
        public void SynchronizeOnConnectivity(object state = null) => Synchronize();

        // The identity is fetched on a worker thread (it may have to be asked for); the exchange with the server ends a second
        // of game time after the sync was asked for, as a round trip takes, and takes this device's changes made until then.
        // The events come on the main thread (see MainThread).
        public void Synchronize()
        {
            float due = UnityEngine.Time.time + 1f;
            var thread = new Thread(() => SynchronizeNow(due));
            thread.IsBackground = true;
            thread.Start();
            MainThread.Expect(thread, due);
        }

        void SynchronizeNow(float due)
        {
            string identity;
            try { identity = credentials.GetIdentityId(); }
            catch (Exception e) { Fail(e, due); return; }
            MainThread.Post(() => Exchange(identity), due);
        }

        void Exchange(string identity)
        {
            var conflicts = new List<SyncConflict>();
            lock (ServerData.Lock)
            {
                var local = Local(identity);
                var remote = Remote(identity);
                // Changes made before the identity was known belong to it now, over its older copy.
                var before = DeviceData.Section("local", Unknown);
                if (before[Metadata.DatasetName] is JObject early)
                {
                    foreach (var p in early)
                        if (local[p.Key] == null || (bool)p.Value["m"]) local[p.Key] = new JObject { ["v"] = p.Value["v"], ["n"] = local[p.Key]?["n"] ?? p.Value["n"], ["m"] = p.Value["m"] };
                    before.Remove(Metadata.DatasetName);
                }
                foreach (var p in local)
                    if ((bool)p.Value["m"] && remote[p.Key] is JObject r && (long)r["n"] > (long)p.Value["n"] && (string)r["v"] != (string)p.Value["v"])
                        conflicts.Add(new SyncConflict(new Record(p.Key, (string)r["v"], (long)r["n"], false),
                            new Record(p.Key, (string)p.Value["v"], (long)p.Value["n"], true)));
            }
            if (conflicts.Count > 0)
            {
                SyncConflictDelegate handler = OnSyncConflict;
                // With no handler, the server's value always wins here, while the SDK's default
                // policy keeps whichever of the two records was modified later.
                if (handler == null) Resolve(conflicts.ConvertAll(c => c.ResolveWithRemoteRecord()));
                else if (!handler(this, conflicts))
                {
                    OnSyncFailure?.Invoke(this, new SyncFailureEventArgs(new DataConflictException("Sync conflicts of " + Metadata.DatasetName + " were not resolved")));
                    return;
                }
            }
            var updated = new List<Record>();
            lock (ServerData.Lock)
            {
                var local = Local(identity);
                var remote = Remote(identity);
                foreach (var p in remote)
                {
                    var l = local[p.Key] as JObject;
                    if (l == null || (!(bool)l["m"] && (long)l["n"] < (long)p.Value["n"]))
                    {
                        local[p.Key] = new JObject { ["v"] = p.Value["v"], ["n"] = p.Value["n"], ["m"] = false };
                        updated.Add(new Record(p.Key, (string)p.Value["v"], (long)p.Value["n"], false));
                    }
                }
                foreach (var p in local)
                {
                    if (!(bool)p.Value["m"]) continue;
                    long n = Math.Max(remote[p.Key] is JObject r ? (long)r["n"] : 0, (long)p.Value["n"]) + 1;
                    remote[p.Key] = new JObject { ["v"] = p.Value["v"], ["n"] = n };
                    p.Value["n"] = n;
                    p.Value["m"] = false;
                }
            }
            ServerData.Save();
            DeviceData.Save();
            OnSyncSuccess?.Invoke(this, new SyncSuccessEventArgs(updated));
        }

        void Fail(Exception e, float due) => MainThread.Post(() => OnSyncFailure?.Invoke(this, new SyncFailureEventArgs(e)), due);

        public void Dispose() { }
    }

    public class DataConflictException : Exception
    {
        public DataConflictException(string message) : base(message) { }
    }
}
