/*
 * Declares contracts only: enums for formats, operators, flags, priorities and layers, plus
 * interfaces with no implementations. IDatabase hands out ITableHost tables, whose columns and
 * indexes are registered by name, and those indexes are IFeatureAccess cursors. IEventSource hands
 * out IActionTarget tables, whose searches return ActionDelegate sets of IStorage rows.
 * IBlackboard registers named entries under int ids and returns IActorBlackboard entries and
 * IChangeNotifier watches.
 */
using System;
using System.Collections;
using System.IO;
using Affect;
using Game.Work;
using SortedSets;

namespace Schema
{
    /// <summary>
    /// Layout value reported by both IActionTarget and ITableHost.
    /// </summary>
    public enum RecordFormat
    {
        Default = 0,
        Compact = 1,
    }

    /// <summary>
    /// Operator accepted by the IActionTarget searches; only equality and inequality are declared.
    /// </summary>
    public enum ComparisonOperator
    {
        Equal = 0,
        NotEqual = 1,
    }

    /// <summary>
    /// Has the same open/close lifecycle as IDatabase but is public and hands out IActionTarget
    /// tables by name.
    /// </summary>
    public interface IEventSource
    {
        IActionTarget GetTarget(string name);
        string Name { get; }
        string Path { get; }
        int Version { get; }
        void Open();
        void Close();
    }

    /// <summary>
    /// SetColumnValue writes a single column, the Search methods return ActionDelegate result sets,
    /// and FindFirst returns a single IStorage row.
    /// </summary>
    public interface IActionTarget
    {
        void SetColumnValue(string column, object value);
        ActionDelegate SearchColumn(string column, object value, ComparisonOperator op, MatchMode mode);
        ActionDelegate SearchWithOperator(string column, object value, object other, ComparisonOperator op);
        ActionDelegate SearchRange(string column, object value, string otherColumn, object from, object to);
        ActionDelegate SearchByOperator(string column, ComparisonOperator op);
        ActionDelegate SearchByColumns(string column, object value, string otherColumn, object otherValue);
        ArrayList GetAll();
        int Count { get; }
        void Clear();
        int CurrentId();
        IStorage FindFirst(string column, object value);
        void Commit();
        bool HasErrors { get; }
        RecordFormat Layout { get; }
    }

    /// <summary>
    /// A result set: a non-generic ICollection whose items are read by index as IStorage rows. It
    /// is also IDisposable, so it can be released with a using block.
    /// </summary>
    public interface ActionDelegate : ICollection, IEnumerable, IDisposable
    {
        IStorage this[int index] { get; }
    }

    /// <summary>
    /// Resolves a ResolvedPath either for a given object or with no argument.
    /// </summary>
    internal interface IPathResolver
    {
        ResolvedPath Resolve(object source);
        ResolvedPath Resolve();
    }

    /// <summary>
    /// The values are distinct powers of two, so they can be combined with | and tested with &amp;.
    /// Example: ReadOnly | Unique is 9. Without a [Flags] attribute, ToString of a combined value
    /// prints the number.
    /// </summary>
    public enum ScriptFlags
    {
        None = 0,
        ReadOnly = 1,
        Hidden = 2,
        Required = 4,
        Unique = 8,
        Indexed = 16,
    }

    /// <summary>
    /// Registry of named entries: Register returns an int id, and most lookups and watches come in
    /// overloads taking a name with an id or a key. Each Watch method returns an IChangeNotifier,
    /// and RowAdded and RowRemoved raise RowHandler events.
    /// </summary>
    public interface IBlackboard
    {
        int Register(string name, ScriptPriority priority);
        int Register(string name, ScriptPriority priority, ScriptFlags flags);
        void Register(string[] names, ScriptPriority priority);
        int Link(string name, string target);
        int Link(string name, string target, ScriptLayer layer);
        void Unlink(string name, string target);
        string GetDescription(string name);
        ScriptLayer GetLayer(string name);
        void Remove(int id);
        IActorBlackboard Get(string name);
        IActorBlackboard GetOrCreate(string name);
        IActorBlackboard Create(string name);
        IActorBlackboard Get(int id);
        IChangeNotifier WatchEqual(string name, int id, object value);
        IChangeNotifier WatchEqual(string name, string key, object value);
        IChangeNotifier WatchGreater(string name, int id, object value);
        IChangeNotifier WatchGreater(string name, string key, object value);
        IChangeNotifier WatchLess(string name, int id, object value);
        IChangeNotifier WatchLess(string name, string key, object value);
        IChangeNotifier WatchBetween(string name, int id, object from, object to);
        IChangeNotifier WatchBetween(string name, string key, object from, object to);
        IChangeNotifier WatchOutside(string name, int id, object from, object to);
        IChangeNotifier WatchOutside(string name, string key, object from, object to);
        IChangeNotifier WatchInclusive(string name, int id, object from, object to);
        IChangeNotifier WatchInclusive(string name, string key, object from, object to);
        IChangeNotifier Watch(string name, int id);
        IChangeNotifier Watch(string name, string key);
        IChangeNotifier WatchAdded(string name, int id);
        IChangeNotifier WatchAdded(string name, string key);
        IChangeNotifier WatchRemoved(string name, int id);
        IChangeNotifier WatchRemoved(string name, string key);
        IChangeNotifier WatchAll(string name);
        IChangeNotifier WatchAny(string name);
        IChangeNotifier Changes { get; }
        IActorBlackboard Find(string name, int id, object value);
        IActorBlackboard Find(string name, string key, object value);
        int GetId(string name);
        string GetName(int id);
        ScriptFlags GetFlags(int id);
        ScriptPriority GetPriority(int id);
        ScriptPriority GetPriority(string name);
        void SetCapacity(string name, int capacity);
        void Reserve(string name, int count);
        bool IsDirty();
        bool ContainsAll(string[] names);
        bool ContainsAny(string[] names);
        void Copy(string source, int sourceIndex, string target, int targetIndex, int count);
        void Rename(int id, string name);
        void Rename(int id, string name, string description);
        string GetDescription(int id);
        event RowHandler RowAdded;
        event RowHandler RowRemoved;
    }

    /// <summary>
    /// One entry, whose values are read and written by string key or by int index. It has typed
    /// getters for each value kind, child entries attached under a key or index, and Watch methods
    /// that compare a key against a string or int value.
    /// </summary>
    public interface IActorBlackboard
    {
        int Id { get; }
        string Name { get; }
        int Count { get; }
        string Description { get; set; }
        IScriptIterable Items { get; }
        void Set(string key, object value);
        void Set(int index, object value);
        void Remove(string key);
        void Remove(int index);
        void Attach(string key, IActorBlackboard child);
        void Attach(int index, IActorBlackboard child);
        void Detach(string key, IActorBlackboard child);
        void Detach(int index, IActorBlackboard child);
        object Get(int index);
        object Get(string key);
        string GetString(string key);
        string GetString(int index);
        int GetInt(string key);
        int GetInt(int index);
        DateTime GetDate(string key);
        DateTime GetDate(int index);
        double GetDouble(string key);
        double GetDouble(int index);
        Stream GetStream(string key);
        Stream GetStream(int index);
        IActorBlackboard GetChild(string key);
        IActorBlackboard GetChild(int index);
        string GetRaw(string key);
        string GetRaw(int index);
        IChangeNotifier WatchEqual(string key, string value);
        IChangeNotifier WatchEqual(string key, int value);
        IChangeNotifier WatchGreater(string key, string value);
        IChangeNotifier WatchGreater(string key, int value);
        IChangeNotifier WatchLess(string key, string value);
        IChangeNotifier WatchLess(string key, int value);
        IChangeNotifier WatchGreaterOrEqual(string key, string value);
        IChangeNotifier WatchGreaterOrEqual(string key, int value);
        IChangeNotifier WatchLessOrEqual(string key, string value);
        IChangeNotifier WatchLessOrEqual(string key, int value);
        IChangeNotifier WatchNotEqual(string key, string value);
        IChangeNotifier WatchNotEqual(string key, int value);
        ArrayList GetKeys();
        bool Contains(string key);
        bool Contains(int index);
        bool Contains(string key, IActorBlackboard child);
        bool Contains(int index, IActorBlackboard child);
        void Save();
        void Load();
        void Clear();
        IChangeNotifier WatchAll();
        IChangeNotifier WatchAny();
        int GetTypeId();
    }

    /// <summary>
    /// Read-only view of a named value together with its id and priority.
    /// </summary>
    public interface IDataBinding
    {
        string Name { get; }
        int Id { get; }
        ScriptPriority Priority { get; }
        object Value { get; }
    }

    /// <summary>
    /// Index cursor over ResolvedPath items. First, Last, Current and Next walk it, Sort and
    /// FindRange fill an IdSet, and Open/Close and Lock/Unlock bracket access.
    /// </summary>
    internal interface IFeatureAccess
    {
        void Open();
        void Close();
        void Lock();
        void Unlock();
        ResolvedPath First();
        ResolvedPath Last();
        ResolvedPath Current();
        void Sort(IdSet ids, ResolvedPath from, ResolvedPath to);
        void Sort(IdSet ids, ResolvedPath from, IComparer comparer);
        void Sort(IdSet ids);
        ResolvedPath Next(ResolvedPath current);
        int Count { get; }
        int Capacity { get; }
        int IndexOf(object value, int start);
        void Insert(ResolvedPath item, int index);
        void Compact();
        string Name { get; }
        string Path { get; }
        string Description { get; }
        void Refresh();
        int Version { get; }
        void Build();
        string ReverseName();
        KeyDescriptor FirstKey();
        KeyDescriptor SecondKey();
        RowQuery Find(RowQuery query);
        void FindRange(IdSet ids, RowQuery from, RowQuery to);
    }

    public enum ColumnType
    {
        Integer = 0,
        Double = 1,
        Text = 2,
        Date = 3,
        Binary = 4,
    }

    /// <summary>
    /// Text-match mode passed to IActionTarget.SearchColumn together with a ComparisonOperator.
    /// </summary>
    public enum MatchMode
    {
        Exact = 0,
        Prefix = 1,
        Contains = 2,
    }

    /// <summary>
    /// GetTable takes a TableSchema and returns the ITableHost for the given name; Open and Close
    /// bracket use of the database.
    /// </summary>
    internal interface IDatabase
    {
        ITableHost GetTable(string name, TableSchema schema);
        string Name { get; }
        string Path { get; }
        int Version { get; }
        void Open();
        void Close();
    }

    /// <summary>
    /// Columns are added and fetched by name, and AddColumnIndex and AddPairIndex register
    /// IFeatureAccess indexes under a name.
    /// </summary>
    internal interface ITableHost
    {
        void AddColumn(Column column);
        Column GetColumn(string name);
        void AddColumnIndex(string name, IFeatureAccess index);
        void AddPairIndex(string name, IFeatureAccess index);
        ArrayList GetColumns();
        string Name { get; }
        IDatabase Database { get; }
        int Version { get; }
        RecordFormat Layout { get; }
    }

    /// <summary>
    /// A single row: values are read and written per column name through typed getters, and Save
    /// and Revert are separate calls made after SetValue.
    /// </summary>
    public interface IStorage
    {
        object GetValue(string column);
        void SetValue(string column, object value);
        string GetString(string column);
        int GetInt(string column);
        Stream GetStream(string column);
        double GetDouble(string column);
        DateTime GetDate(string column);
        void Save();
        void Revert();
    }

    /// <summary>
    /// Eight levels numbered 0 to 7 in declaration order, so priorities can be compared by their
    /// integer values.
    /// </summary>
    public enum ScriptPriority
    {
        Lowest = 0,
        Lower = 1,
        Low = 2,
        BelowNormal = 3,
        Normal = 4,
        AboveNormal = 5,
        High = 6,
        Highest = 7,
    }

    /// <summary>
    /// Values 1, 2 and 4 are separate bits, so layers can be combined with |; None is 0.
    /// </summary>
    public enum ScriptLayer
    {
        None = 0,
        Background = 1,
        Foreground = 2,
        Overlay = 4,
    }

    /// <summary>
    /// Exposes GetEnumerator without implementing IEnumerable; foreach still accepts it, because C#
    /// binds foreach to a public GetEnumerator method by pattern.
    /// </summary>
    public interface IScriptIterable
    {
        int Count { get; }
        IEnumerator GetEnumerator();
    }
}
