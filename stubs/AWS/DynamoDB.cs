// Stand-in for the AWS Mobile SDK for Unity (Amazon.DynamoDBv2 and its DataModel, DocumentModel, Model): tables kept by the stand-in server (StubHost.ServerData), keyed by the entities' hash and range keys.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Amazon.DynamoDBv2.DocumentModel;
using Amazon.DynamoDBv2.Model;
using Amazon.Runtime;
using Amazon.Runtime.Internal;
using Newtonsoft.Json.Linq;
using StubHost;

namespace Amazon.DynamoDBv2
{
    public interface IAmazonDynamoDB : IDisposable { }

    public class AmazonDynamoDBClient : IAmazonDynamoDB
    {
        public AWSCredentials Credentials { get; }
        public RegionEndpoint Region { get; }
        public AmazonDynamoDBClient(AWSCredentials credentials, RegionEndpoint region) { Credentials = credentials; Region = region; }
        public void Dispose() { }
    }

    public class AmazonDynamoDBException : AmazonServiceException
    {
        public AmazonDynamoDBException(string message) : base(message) { }
    }

    public class AmazonDynamoDBResult
    {
        public Exception Exception { get; internal set; }
        public object State { get; internal set; }
    }

    public class AmazonDynamoDBResult<T> : AmazonDynamoDBResult
    {
        public T Result { get; internal set; }
    }

    public delegate void AmazonDynamoDBCallback(AmazonDynamoDBResult result);
    public delegate void AmazonDynamoDBCallback<T>(AmazonDynamoDBResult<T> result);

    public class DynamoDBEntryConversion
    {
        public static readonly DynamoDBEntryConversion V2 = new DynamoDBEntryConversion();
    }
}

namespace Amazon.DynamoDBv2.Model
{
    // Answered when an entity type names no table or no hash key: there is no such table to reach.
    public class ResourceNotFoundException : AmazonDynamoDBException
    {
        public ResourceNotFoundException(string message) : base(message) { }
    }
}

namespace Amazon.DynamoDBv2.DocumentModel
{
    // One item: attribute name -> value.
    public class Document
    {
        internal readonly JObject Attributes;
        public Document() : this(new JObject()) { }
        internal Document(JObject attributes) { Attributes = attributes; }
    }
}

namespace Amazon.DynamoDBv2.DataModel
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class DynamoDBTableAttribute : Attribute
    {
        public string TableName { get; }
        public DynamoDBTableAttribute(string tableName) { TableName = tableName; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class DynamoDBPropertyAttribute : Attribute
    {
        public string AttributeName { get; }
        /// <summary>
        /// AttributeName is never set here, so every attribute is stored under its property's name,
        /// while the SDK's attribute can also take a name in its constructor.
        /// </summary>
        public DynamoDBPropertyAttribute() { }
    }

    public class DynamoDBHashKeyAttribute : DynamoDBPropertyAttribute
    {
        public DynamoDBHashKeyAttribute() { }
    }

    public class DynamoDBRangeKeyAttribute : DynamoDBPropertyAttribute
    {
        public DynamoDBRangeKeyAttribute() { }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class DynamoDBIgnoreAttribute : Attribute { }

    public class DynamoDBContextConfig
    {
        public DynamoDBEntryConversion Conversion { get; set; }
    }

    // The stand-in keeps no item versions, so there is no version check to skip.
    public class DynamoDBOperationConfig
    {
        public bool? SkipVersionCheck { get; set; }
    }

    // Load, Save, Delete, Scan and Query on the stand-in's tables. Each callback comes on the main thread (see Amazon.Runtime.Internal.MainThread).
    public class DynamoDBContext : IDisposable
    {
        /// <summary>
        /// The client and config are ignored here, while in the SDK the client reaches the service
        /// and the config's conversion decides how values such as lists and booleans are stored.
        /// </summary>
        public DynamoDBContext(IAmazonDynamoDB client, DynamoDBContextConfig config) { }

        public void LoadAsync<T>(object hashKey, AmazonDynamoDBCallback<T> callback, AsyncOptions asyncOptions = null)
        {
            // The lookup runs at once on the calling thread and only the callback waits for the
            // main thread, while the SDK makes the request on a worker thread.
            var result = new AmazonDynamoDBResult<T> { State = asyncOptions?.State };
            try
            {
                var map = EntityMap.Of(typeof(T));
                JObject item;
                lock (ServerData.Lock) item = map.Table()[map.Key(hashKey, null)] as JObject;
                if (item != null) result.Result = (T)map.FromDocument(new Document((JObject)item.DeepClone()));
            }
            catch (Exception e) { result.Exception = e; }
            if (callback != null) MainThread.Post(() => callback(result));
        }

        // As DynamoDB's update: the mapped attributes are written (a null one removed), others of the item stay.
        public void SaveAsync<T>(T value, AmazonDynamoDBCallback callback = null, AsyncOptions asyncOptions = null)
        {
            var result = new AmazonDynamoDBResult { State = asyncOptions?.State };
            try
            {
                var map = EntityMap.Of(typeof(T));
                Document document = map.ToDocument(value);
                lock (ServerData.Lock)
                {
                    var table = map.Table();
                    string key = map.Key(map.Hash.Get(value), map.Range?.Get(value));
                    var item = table[key] as JObject ?? new JObject();
                    foreach (var member in map.Members) item.Remove(member.Name);
                    item.Merge(document.Attributes);
                    table[key] = item;
                }
                ServerData.Save();
            }
            catch (Exception e) { result.Exception = e; }
            if (callback != null) MainThread.Post(() => callback(result));
        }

        public void DeleteAsync<T>(object hashKey, AmazonDynamoDBCallback callback = null, AsyncOptions asyncOptions = null)
        {
            var result = new AmazonDynamoDBResult { State = asyncOptions?.State };
            try
            {
                var map = EntityMap.Of(typeof(T));
                lock (ServerData.Lock) map.Table().Remove(map.Key(hashKey, null));
                ServerData.Save();
            }
            catch (Exception e) { result.Exception = e; }
            if (callback != null) MainThread.Post(() => callback(result));
        }

        // Every item of the table whose attributes equal the conditions' values.
        public AsyncSearch<T> ScanAsync<T>(IEnumerable<ScanCondition> conditions, DynamoDBOperationConfig operationConfig = null) =>
            new AsyncSearch<T>(map => item => conditions.All(c => JToken.DeepEquals(item[map.Members.First(m => m.Property.Name == c.PropertyName).Name], JToken.FromObject(c.Values[0]))));

        // The items whose hash key is hashKey.
        public AsyncSearch<T> QueryAsync<T>(object hashKey, DynamoDBOperationConfig operationConfig = null) =>
            new AsyncSearch<T>(map => item => JToken.DeepEquals(item[map.Hash.Name], JToken.FromObject(hashKey)));

        public void Dispose() { }
    }

    /// <summary>
    /// No constructor or setter fills these here, so PropertyName and Values stay null, and
    /// ScanAsync tests only equality with the first value, while the SDK's ScanCondition takes a
    /// property name, a ScanOperator and its values.
    /// </summary>
    public class ScanCondition
    {
        public string PropertyName { get; }
        public object[] Values { get; }
    }

    // A scan or query: GetRemainingAsync answers the matching items, in key order, on the main thread.
    public class AsyncSearch<T>
    {
        readonly Func<EntityMap, Func<JObject, bool>> filter;
        internal AsyncSearch(Func<EntityMap, Func<JObject, bool>> filter) { this.filter = filter; }

        public void GetRemainingAsync(AmazonDynamoDBCallback<List<T>> callback, AsyncOptions asyncOptions = null)
        {
            var result = new AmazonDynamoDBResult<List<T>> { State = asyncOptions?.State };
            try
            {
                var map = EntityMap.Of(typeof(T));
                var match = filter(map);
                var items = new List<T>();
                lock (ServerData.Lock)
                    foreach (var entry in map.Table().Properties().OrderBy(p => p.Name, StringComparer.Ordinal))
                        if (entry.Value is JObject item && match(item)) items.Add((T)map.FromDocument(new Document((JObject)item.DeepClone())));
                result.Result = items;
            }
            catch (Exception e) { result.Exception = e; }
            if (callback != null) MainThread.Post(() => callback(result));
        }
    }

    // How an entity type maps to its table: the table name, the attribute of each public property, the keys.
    class EntityMap
    {
        internal class Member
        {
            internal string Name;
            internal PropertyInfo Property;
            internal object Get(object entity) => Property.GetValue(entity);
        }

        internal string TableName;
        internal Member Hash, Range;
        internal readonly List<Member> Members = new List<Member>();
        Type type;

        static readonly Dictionary<Type, EntityMap> maps = new Dictionary<Type, EntityMap>();

        internal static EntityMap Of(Type type)
        {
            lock (maps)
            {
                if (maps.TryGetValue(type, out EntityMap map)) return map;
                map = new EntityMap { type = type, TableName = type.GetCustomAttribute<DynamoDBTableAttribute>(true)?.TableName };
                foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (!p.CanRead || !p.CanWrite || p.IsDefined(typeof(DynamoDBIgnoreAttribute), true)) continue;
                    var attribute = p.GetCustomAttribute<DynamoDBPropertyAttribute>(true);
                    var member = new Member { Name = attribute?.AttributeName ?? p.Name, Property = p };
                    map.Members.Add(member);
                    if (attribute is DynamoDBHashKeyAttribute) map.Hash = member;
                    if (attribute is DynamoDBRangeKeyAttribute) map.Range = member;
                }
                if (map.TableName == null || map.Hash == null)
                    throw new ResourceNotFoundException(type.Name + " names no DynamoDB table or hash key");
                return maps[type] = map;
            }
        }

        // Callers hold ServerData.Lock.
        internal JObject Table() => ServerData.Section("dynamodb", TableName);

        internal string Key(object hash, object range)
        {
            if (hash == null) throw new AmazonDynamoDBException("The hash key of " + TableName + " is null");
            string key = Convert.ToString(hash, CultureInfo.InvariantCulture);
            return Range == null ? key : key + "\u001f" + Convert.ToString(range, CultureInfo.InvariantCulture);
        }

        internal Document ToDocument(object entity)
        {
            var attributes = new JObject();
            foreach (Member m in Members)
            {
                object value = m.Get(entity);
                if (value != null) attributes[m.Name] = JToken.FromObject(value);
            }
            return new Document(attributes);
        }

        internal object FromDocument(Document document)
        {
            object entity = Activator.CreateInstance(type);
            foreach (Member m in Members)
                if (document.Attributes[m.Name] is JToken value && value.Type != JTokenType.Null)
                    m.Property.SetValue(entity, value.ToObject(m.Property.PropertyType));
            return entity;
        }
    }
}
