/*
 * Converts the game's save, player and score types to and from protobuf wire data through a
 * hand-written protobuf-net TypeModel. GetKeyImpl turns a runtime type into its index in
 * knownTypes, and Serialize and Deserialize switch on that index to reach a type-specific Write or
 * Read overload. Writers use fixed field numbers and leave out default values, and each dictionary
 * entry becomes a sub-message with the key at field 1 and the value at field 2. Readers loop over
 * field headers until the message ends, merge into the instance they are given or create one, and
 * skip unknown fields. Enums travel as fixed integer codes, and an unmapped code throws on both
 * sides.
 */
#pragma warning disable 1591

namespace GameSerializer;

/// <summary>
/// protobuf-net's TypeModel gets a key through GetKeyImpl and passes it to Serialize and
/// Deserialize, so all three overrides must agree on one numbering. The class is sealed and keeps
/// no instance state, so a single instance can handle every registered type.
/// </summary>
public sealed class GameModelSerializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Finds the type's position in knownTypes with IList.IndexOf, which compares by equality. Only
    /// the exact types listed match, so a subclass or an unlisted type yields -1 and reaches the
    /// default branches of both switches. For example, typeof(GameModel.ScoreRow) is at position 3,
    /// and key 3 routes to the ScoreRow Write and Read overloads.
    /// </summary>
    protected override int GetKeyImpl(System.Type type)
    {
        // Arrays implement IList explicitly, so the cast is what exposes IndexOf. The lookup scans
        // the 17 entries in order on every call.
        return ((System.Collections.IList)knownTypes).IndexOf(type);
    }
    /// <summary>
    /// An entry's position in this array is its key, and keys 0 to 16 must line up with the case
    /// labels in Serialize and Deserialize. Inserting, removing or reordering an entry shifts every
    /// later key and sends values to the wrong Write or Read overload. A new type therefore belongs
    /// at the end, with matching cases added to both switches.
    /// </summary>
    private static readonly System.Type[] knownTypes = new System.Type[] { typeof(GameModel.GameData), typeof(GameModel.PlayerModel), typeof(GameModel.ScoreData), typeof(GameModel.ScoreRow), typeof(GameModel.SerializedCell), typeof(System.Collections.Generic.KeyValuePair<GameModel.CellType, int>), typeof(System.Collections.Generic.KeyValuePair<GameModel.EffectType, int>), typeof(System.Collections.Generic.KeyValuePair<string, GameModel.GameData>), typeof(System.Collections.Generic.KeyValuePair<string, System.DateTime>), typeof(System.Collections.Generic.KeyValuePair<GameModel.BoosterType, int>), typeof(System.Collections.Generic.KeyValuePair<GameModel.BoosterType, bool>), typeof(System.Collections.Generic.KeyValuePair<GameModel.TutorialType, bool>), typeof(System.Collections.Generic.KeyValuePair<string, int>), typeof(GameModel.CellType), typeof(GameModel.EffectType), typeof(GameModel.BoosterType), typeof(GameModel.TutorialType) };
    /// <summary>
    /// Casts value to the type that belongs to the key and calls that type's Write overload. The
    /// cast is unchecked apart from the runtime cast itself, so a value that does not match its key
    /// throws InvalidCastException. A key outside 0 to 16 falls to the default branch and writes
    /// nothing rather than raising an error.
    /// </summary>
    protected override void Serialize(int key, object value, ProtoBuf.ProtoWriter dest)
    {
        switch (key)
        {
            case 0:
                // Keys 0 to 3 are the class types. Each of their writers checks the exact runtime
                // type first and rejects a derived type through ThrowUnexpectedSubtype.
                Write((GameModel.GameData)value, dest);
                break;
            case 1:
                Write((GameModel.PlayerModel)value, dest);
                break;
            case 2:
                Write((GameModel.ScoreData)value, dest);
                break;
            case 3:
                Write((GameModel.ScoreRow)value, dest);
                break;
            case 4:
                Write((GameModel.SerializedCell)value, dest);
                break;
            case 5:
                // Keys 5 to 12 are the dictionary entry types. When written on their own they
                // produce the same field-1 key and field-2 value layout that the model writers
                // embed for each dictionary entry.
                Write((System.Collections.Generic.KeyValuePair<GameModel.CellType, int>)value, dest);
                break;
            case 6:
                Write((System.Collections.Generic.KeyValuePair<GameModel.EffectType, int>)value, dest);
                break;
            case 7:
                Write((System.Collections.Generic.KeyValuePair<string, GameModel.GameData>)value, dest);
                break;
            case 8:
                Write((System.Collections.Generic.KeyValuePair<string, System.DateTime>)value, dest);
                break;
            case 9:
                Write((System.Collections.Generic.KeyValuePair<GameModel.BoosterType, int>)value, dest);
                break;
            case 10:
                Write((System.Collections.Generic.KeyValuePair<GameModel.BoosterType, bool>)value, dest);
                break;
            case 11:
                Write((System.Collections.Generic.KeyValuePair<GameModel.TutorialType, bool>)value, dest);
                break;
            case 12:
                Write((System.Collections.Generic.KeyValuePair<string, int>)value, dest);
                break;
            case 13:
                // Keys 13 to 16 are bare enums. Each writes header 1 followed by the enum's mapped
                // code, not its underlying numeric value.
                Write((GameModel.CellType)value, dest);
                break;
            case 14:
                Write((GameModel.EffectType)value, dest);
                break;
            case 15:
                Write((GameModel.BoosterType)value, dest);
                break;
            case 16:
                Write((GameModel.TutorialType)value, dest);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Mirrors Serialize. The key picks a Read overload, and value is either an existing instance
    /// to merge into or null to start fresh. Callers must keep the returned object, because pairs
    /// and enums come back as new values and a null start becomes a newly created instance. An
    /// unknown key returns null and reads no input.
    /// </summary>
    protected override object Deserialize(int key, object value, ProtoBuf.ProtoReader source)
    {
        switch (key)
        {
            case 0:
                // The four class readers accept a null starting value directly. They create the
                // instance when the first field arrives, or after the loop if the message has no
                // fields.
                return Read((GameModel.GameData)value, source);
            case 1:
                return Read((GameModel.PlayerModel)value, source);
            case 2:
                return Read((GameModel.ScoreData)value, source);
            case 3:
                return Read((GameModel.ScoreRow)value, source);
            case 4:
                // From key 4 on, value goes through a ReadBoxed helper. Casting a null object to a
                // value type such as KeyValuePair or an enum would throw, so each helper starts
                // from the type's default instead.
                return ReadBoxedSerializedCell(value, source);
            case 5:
                return ReadBoxedCellTypeCount(value, source);
            case 6:
                return ReadBoxedEffectTypeCount(value, source);
            case 7:
                return ReadBoxedSavedGame(value, source);
            case 8:
                return ReadBoxedCollectionTime(value, source);
            case 9:
                return ReadBoxedBoosterCount(value, source);
            case 10:
                return ReadBoxedBoosterActivation(value, source);
            case 11:
                return ReadBoxedTutorialCompletion(value, source);
            case 12:
                return ReadBoxedStringCount(value, source);
            case 13:
                return ReadBoxedCellType(value, source);
            case 14:
                return ReadBoxedEffectType(value, source);
            case 15:
                return ReadBoxedBoosterType(value, source);
            case 16:
                return ReadBoxedTutorialType(value, source);
            default:
                // No field is consumed on this path, so the reader stays at the position it had on
                // entry.
                return null;
        }
    }
    /// <summary>
    /// Each ReadBoxed helper casts x when the caller supplied an existing value and otherwise
    /// starts from default, then returns the result boxed as object. Because the helpers are
    /// internal and static, other code in the assembly can call them without a TypeModel instance.
    /// </summary>
    internal static object ReadBoxedSerializedCell(object x, ProtoBuf.ProtoReader source)
    {
        if (x != null) return Read((GameModel.SerializedCell)x, source);
        return Read(default(GameModel.SerializedCell), source);
    }
    /// <summary>
    /// For a pair, the supplied value only seeds the key and the value, and any field present in
    /// the stream replaces that part. Passing an existing pair with an empty sub-message returns
    /// the pair unchanged.
    /// </summary>
    internal static object ReadBoxedCellTypeCount(object x, ProtoBuf.ProtoReader source)
    {
        if (x != null) return Read((System.Collections.Generic.KeyValuePair<GameModel.CellType, int>)x, source);
        return Read(default(System.Collections.Generic.KeyValuePair<GameModel.CellType, int>), source);
    }
    internal static object ReadBoxedEffectTypeCount(object x, ProtoBuf.ProtoReader source)
    {
        if (x != null) return Read((System.Collections.Generic.KeyValuePair<GameModel.EffectType, int>)x, source);
        return Read(default(System.Collections.Generic.KeyValuePair<GameModel.EffectType, int>), source);
    }
    /// <summary>
    /// When x holds a pair whose value is a GameData, the pair reader merges an incoming field 2
    /// into that same GameData instance instead of building a new one.
    /// </summary>
    internal static object ReadBoxedSavedGame(object x, ProtoBuf.ProtoReader source)
    {
        if (x != null) return Read((System.Collections.Generic.KeyValuePair<string, GameModel.GameData>)x, source);
        return Read(default(System.Collections.Generic.KeyValuePair<string, GameModel.GameData>), source);
    }
    /// <summary>
    /// A null x starts from a pair with a null key and default(DateTime), and fields 1 and 2
    /// replace those parts if they appear in the record.
    /// </summary>
    internal static object ReadBoxedCollectionTime(object x, ProtoBuf.ProtoReader source)
    {
        if (x != null) return Read((System.Collections.Generic.KeyValuePair<string, System.DateTime>)x, source);
        return Read(default(System.Collections.Generic.KeyValuePair<string, System.DateTime>), source);
    }
    internal static object ReadBoxedBoosterCount(object x, ProtoBuf.ProtoReader source)
    {
        if (x != null) return Read((System.Collections.Generic.KeyValuePair<GameModel.BoosterType, int>)x, source);
        return Read(default(System.Collections.Generic.KeyValuePair<GameModel.BoosterType, int>), source);
    }
    internal static object ReadBoxedBoosterActivation(object x, ProtoBuf.ProtoReader source)
    {
        if (x != null) return Read((System.Collections.Generic.KeyValuePair<GameModel.BoosterType, bool>)x, source);
        return Read(default(System.Collections.Generic.KeyValuePair<GameModel.BoosterType, bool>), source);
    }
    internal static object ReadBoxedTutorialCompletion(object x, ProtoBuf.ProtoReader source)
    {
        if (x != null) return Read((System.Collections.Generic.KeyValuePair<GameModel.TutorialType, bool>)x, source);
        return Read(default(System.Collections.Generic.KeyValuePair<GameModel.TutorialType, bool>), source);
    }
    internal static object ReadBoxedStringCount(object x, ProtoBuf.ProtoReader source)
    {
        if (x != null) return Read((System.Collections.Generic.KeyValuePair<string, int>)x, source);
        return Read(default(System.Collections.Generic.KeyValuePair<string, int>), source);
    }
    /// <summary>
    /// For the enum keys the result is decoded from a single varint through the matching code
    /// table. An unmapped number throws through ThrowEnumException instead of coming back as a raw
    /// value.
    /// </summary>
    internal static object ReadBoxedCellType(object x, ProtoBuf.ProtoReader source)
    {
        if (x != null) return Read((GameModel.CellType)x, source);
        return Read(default(GameModel.CellType), source);
    }
    internal static object ReadBoxedEffectType(object x, ProtoBuf.ProtoReader source)
    {
        if (x != null) return Read((GameModel.EffectType)x, source);
        return Read(default(GameModel.EffectType), source);
    }
    internal static object ReadBoxedBoosterType(object x, ProtoBuf.ProtoReader source)
    {
        if (x != null) return Read((GameModel.BoosterType)x, source);
        return Read(default(GameModel.BoosterType), source);
    }
    internal static object ReadBoxedTutorialType(object x, ProtoBuf.ProtoReader source)
    {
        if (x != null) return Read((GameModel.TutorialType)x, source);
        return Read(default(GameModel.TutorialType), source);
    }
    /// <summary>
    /// Writes GameData fields in ascending field-number order, and writes each one only when it
    /// differs from its type's default: zero numbers, false, a null string and a null collection
    /// are all left out. A reader therefore cannot tell a zero Score from a missing one. Merging
    /// into an existing object also keeps that object's earlier value for any field that was left
    /// out.
    /// </summary>
    private static void Write(GameModel.GameData obj, ProtoBuf.ProtoWriter dest)
    {
        // Only exact GameData instances are written. A derived type makes ThrowUnexpectedSubtype
        // throw before any bytes are written.
        if (obj.GetType() != typeof(GameModel.GameData)) { ThrowUnexpectedSubtype(typeof(GameModel.GameData), obj.GetType()); }
        // Field 1 holds GameVersionCode as a varint. For example, a code of 7 is written as header
        // byte 8 (field 1, wire type 0) followed by byte 7.
        int intValue = obj.GameVersionCode;
        if (intValue != default(int))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest); global::ProtoBuf.ProtoWriter.WriteInt32(intValue, dest);
        }
        intValue = obj.GameId;
        if (intValue != default(int))
        {
            // The field numbers go 1, 100, 200 and so on, and a header's size grows with its
            // number. Field 100 needs a two-byte header because 100 << 3 is 800, which is more
            // than 127.
            ProtoBuf.ProtoWriter.WriteFieldHeader(100, ProtoBuf.WireType.Variant, dest); global::ProtoBuf.ProtoWriter.WriteInt32(intValue, dest);
        }
        string str = obj.LevelId;
        if (str != null)
        {
            // LevelId is written as a length-delimited UTF-8 string, and only a null reference is
            // left out.
            ProtoBuf.ProtoWriter.WriteFieldHeader(200, ProtoBuf.WireType.String, dest); global::ProtoBuf.ProtoWriter.WriteString(str, dest);
        }
        intValue = obj.SwapLimit;
        if (intValue != default(int))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(300, ProtoBuf.WireType.Variant, dest); global::ProtoBuf.ProtoWriter.WriteInt32(intValue, dest);
        }
        // TimeLimit is written as Fixed32: the header for field 400, then the four bytes of the
        // IEEE single. A value of -0.0f compares equal to the default, so it is left out as well.
        float floatValue = obj.TimeLimit;
        if (floatValue != default(float))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(400, ProtoBuf.WireType.Fixed32, dest); global::ProtoBuf.ProtoWriter.WriteSingle(floatValue, dest);
        }
        // Score is a long written by WriteInt64 as a plain varint, not zigzag, so a negative score
        // takes ten bytes after its header.
        long longValue = obj.Score;
        if (longValue != default(long))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(500, ProtoBuf.WireType.Variant, dest); global::ProtoBuf.ProtoWriter.WriteInt64(longValue, dest);
        }
        // Each dictionary entry becomes its own field-550 record. No count is written, so a null
        // dictionary and an empty one both produce no bytes. On reading, both leave the target's
        // CollectedItems as it already was.
        System.Collections.Generic.Dictionary<GameModel.CellType, int> collectedItems = obj.CollectedItems;
        if (collectedItems != null)
        {
            foreach (var item in collectedItems)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(550, ProtoBuf.WireType.String, dest);
                // StartSubItem with a null instance opens a length-delimited record, and
                // EndSubItem closes it after Write(item, dest) has written the pair's fields. The
                // token has to be ended on the same writer before the next header is written.
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, dest);
                Write(item, dest);
                ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
        }
        // Coins uses field 575, which lies between the two dictionary fields. Readers match on
        // field number, not on the order fields appear in, so this placement matters only for the
        // order of bytes.
        intValue = obj.Coins;
        if (intValue != default(int))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(575, ProtoBuf.WireType.Variant, dest); global::ProtoBuf.ProtoWriter.WriteInt32(intValue, dest);
        }
        System.Collections.Generic.Dictionary<GameModel.EffectType, int> effectCount = obj.EffectCount;
        if (effectCount != null)
        {
            foreach (var item in effectCount)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(600, ProtoBuf.WireType.String, dest);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, dest);
                Write(item, dest);
                ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
        }
        // Cells are written one by one under field 700, starting at index 0, so the array order
        // survives the round trip. A cell whose fields are all default writes nothing inside its
        // record. That zero-length record still counts as one element, and on reading it yields a
        // default cell.
        GameModel.SerializedCell[] cells = obj.Cells;
        if (cells != null)
        {
            for (int i = 0; i < cells.Length; i++)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(700, ProtoBuf.WireType.String, dest);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, dest);
                Write(cells[i], dest);
                ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
        }
        // HyperColorCreated is written only when true, as varint 1 under field 800.
        bool boolValue = obj.HyperColorCreated;
        if (boolValue != default(bool))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(800, ProtoBuf.WireType.Variant, dest); global::ProtoBuf.ProtoWriter.WriteBoolean(boolValue, dest);
        }
    }
    /// <summary>
    /// Reads fields in whatever order they arrive until ReadFieldHeader returns 0 at the end of the
    /// current message or sub-item. obj can be an existing instance to merge into. When it is null,
    /// the first field creates a GameData and registers it with NoteObject. The check after the
    /// loop covers a message with no fields, so the method never returns null.
    /// </summary>
    private static GameModel.GameData Read(GameModel.GameData obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0) switch (field)
            {
                case 1:
                    {
                        // Every case opens with this lazy-create line, so whichever field comes
                        // first creates the object. NoteObject registers the new instance with the
                        // reader as soon as it exists.
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.GameData(), source);
                        // A scalar field that appears more than once simply overwrites the earlier
                        // value, so the last occurrence in the stream wins. The same rule holds
                        // for every scalar case in this reader.
                        obj.GameVersionCode = source.ReadInt32();
                    }
                    break;
                case 100:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.GameData(), source);
                        obj.GameId = source.ReadInt32();
                    }
                    break;
                case 200:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.GameData(), source);
                        // A null from ReadString leaves any existing LevelId in place, and any
                        // other result replaces it.
                        string levelId = source.ReadString();
                        if (levelId != null) obj.LevelId = levelId;
                    }
                    break;
                case 300:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.GameData(), source);
                        obj.SwapLimit = source.ReadInt32();
                    }
                    break;
                case 400:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.GameData(), source);
                        obj.TimeLimit = source.ReadSingle();
                    }
                    break;
                case 500:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.GameData(), source);
                        obj.Score = source.ReadInt64();
                    }
                    break;
                case 550:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.GameData(), source);
                        // An existing dictionary is reused, so the new entries are added to it. A
                        // new Dictionary is created only when the property is null.
                        var allocated = obj.CollectedItems;
                        var orig = allocated;
                        if (allocated == null) allocated = new System.Collections.Generic.Dictionary<GameModel.CellType, int>();
                        // Field 550 only reads as dictionary entries. Changing its layout breaks
                        // saves that already exist.
                        int fieldNumber = source.FieldNumber;
                        // The outer loop has already read the first entry's header, which is why
                        // this is a do/while. TryReadFieldHeader then consumes further headers
                        // only while they carry the same field number. A contiguous run of entries
                        // is read in one pass, and any other header is left for the outer switch.
                        do
                        {
                            // Each entry starts from a default pair, so a record without field 1
                            // gets the enum's zero key and a record without field 2 gets a count
                            // of 0.
                            global::System.Collections.Generic.KeyValuePair<GameModel.CellType, int> value = default(global::System.Collections.Generic.KeyValuePair<GameModel.CellType, int>);
                            // Each entry is length-delimited. StartSubItem and EndSubItem limit
                            // the pair reader to that length, so its loop stops at the end of the
                            // entry rather than at the end of the parent message.
                            var token = ProtoBuf.ProtoReader.StartSubItem(source);
                            var newValue = Read(value, source);
                            // The next statement adds the pair through
                            // ICollection<KeyValuePair>.Add, and on a Dictionary that throws
                            // ArgumentException for a key already present. Two entries with the
                            // same cell type, or one that matches an entry already in the existing
                            // dictionary, end the read with an exception.
                            ProtoBuf.ProtoReader.EndSubItem(token, source);
                            ((global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<GameModel.CellType, int>>)allocated).Add(newValue);
                        } while (source.TryReadFieldHeader(fieldNumber));
                        // The setter runs only when a new dictionary was created. An existing
                        // dictionary was filled in place and needs no reassignment.
                        if (orig != allocated) obj.CollectedItems = allocated;
                    }
                    break;
                case 575:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.GameData(), source);
                        obj.Coins = source.ReadInt32();
                    }
                    break;
                case 600:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.GameData(), source);
                        // Field 600 follows the same rules as field 550. Entries are added to any
                        // existing EffectCount, and a repeated EffectType key throws from the
                        // dictionary's Add.
                        var allocated = obj.EffectCount;
                        var orig = allocated;
                        if (allocated == null) allocated = new System.Collections.Generic.Dictionary<GameModel.EffectType, int>();
                        // Capturing FieldNumber before the loop ties this run to field 600. After
                        // the last matching entry, the next header stays unread for the outer
                        // switch.
                        int fieldNumber = source.FieldNumber;
                        do
                        {
                            global::System.Collections.Generic.KeyValuePair<GameModel.EffectType, int> value = default(global::System.Collections.Generic.KeyValuePair<GameModel.EffectType, int>);
                            var token = ProtoBuf.ProtoReader.StartSubItem(source);
                            var newValue = Read(value, source);
                            ProtoBuf.ProtoReader.EndSubItem(token, source);
                            ((global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<GameModel.EffectType, int>>)allocated).Add(newValue);
                        } while (source.TryReadFieldHeader(fieldNumber));
                        if (orig != allocated) obj.EffectCount = allocated;
                    }
                    break;
                case 700:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.GameData(), source);
                        // Cells is an array, so the elements are first collected in a List and
                        // then joined onto any existing array. A second run of field 700 later in
                        // the same stream is appended, not substituted.
                        GameModel.SerializedCell[] oldValues = obj.Cells, newValues;
                        global::System.Collections.Generic.List<GameModel.SerializedCell> lstValues = new global::System.Collections.Generic.List<GameModel.SerializedCell>();
                        int fieldNumber = source.FieldNumber;
                        do
                        {
                            // Each cell starts as default(GameModel.SerializedCell), and Read
                            // fills only the fields that are present, so a zero-length record
                            // gives a default cell.
                            GameModel.SerializedCell value = default(GameModel.SerializedCell);
                            var token = ProtoBuf.ProtoReader.StartSubItem(source);
                            var newValue = Read(value, source);
                            ProtoBuf.ProtoReader.EndSubItem(token, source);
                            lstValues.Add(newValue);
                        } while (source.TryReadFieldHeader(fieldNumber));
                        // For example, if the object already holds 3 cells and this run reads 2,
                        // newValues has length 5. CopyTo puts the old cells at indexes 0 to 2 and
                        // the new ones at 3 and 4.
                        int oldLen = oldValues == null ? 0 : oldValues.Length;
                        newValues = new GameModel.SerializedCell[oldLen + lstValues.Count];
                        if (oldLen != 0)
                        {
                            oldValues.CopyTo(newValues, 0);
                        }
                        lstValues.CopyTo(newValues, oldLen);
                        // A new array is always assigned, even when oldLen is 0, so the array
                        // previously held in Cells is never modified.
                        obj.Cells = newValues;
                    }
                    break;
                case 800:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.GameData(), source);
                        obj.HyperColorCreated = source.ReadBoolean();
                    }
                    break;
                default:
                    {
                        // An unknown field number is skipped according to its wire type, so data
                        // carrying extra fields still loads. The object is still created, so a
                        // message containing only unknown fields returns an instance.
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.GameData(), source);
                        source.SkipField();
                    }
                    break;
            }
        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.GameData(), source);
        return obj;
    }

    /// <summary>
    /// Writes the player profile using the same rule of leaving out default values. It nests a
    /// whole GameData for the current game and another for each saved-game entry. Those nested
    /// messages use the GameData layout above, so changing that layout changes the current game and
    /// every saved game together.
    /// </summary>
    private static void Write(GameModel.PlayerModel obj, ProtoBuf.ProtoWriter dest)
    {
        if (obj.GetType() != typeof(GameModel.PlayerModel)) { ThrowUnexpectedSubtype(typeof(GameModel.PlayerModel), obj.GetType()); }
        int intValue = obj.ModelVersionCode;
        if (intValue != default(int))
        {
            // ModelVersionCode is left out when it is 0, so a reader cannot tell version 0 from a
            // profile that has no version field.
            ProtoBuf.ProtoWriter.WriteFieldHeader(100, ProtoBuf.WireType.Variant, dest); global::ProtoBuf.ProtoWriter.WriteInt32(intValue, dest);
        }
        intValue = obj.GameIdCycle;
        if (intValue != default(int))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(200, ProtoBuf.WireType.Variant, dest); global::ProtoBuf.ProtoWriter.WriteInt32(intValue, dest);
        }
        GameModel.GameData currentGame = obj.CurrentGame;
        if (currentGame != null)
        {
            // CurrentGame is written as one length-delimited record under field 300. StartSubItem
            // receives the GameData instance here, while the dictionary entries pass null.
            ProtoBuf.ProtoWriter.WriteFieldHeader(300, ProtoBuf.WireType.String, dest);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(currentGame, dest);
            Write(currentGame, dest);
            ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
        System.Collections.Generic.Dictionary<string, GameModel.GameData> savedGames = obj.SavedGames;
        if (savedGames != null)
        {
            // Each saved game becomes a field-305 record that holds the string key at field 1 and
            // a nested GameData at field 2, so every entry is a message inside a message.
            foreach (var item in savedGames)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(305, ProtoBuf.WireType.String, dest);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, dest);
                Write(item, dest);
                ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
        }
        intValue = obj.LevelUnlocked;
        if (intValue != default(int))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(310, ProtoBuf.WireType.Variant, dest); global::ProtoBuf.ProtoWriter.WriteInt32(intValue, dest);
        }
        intValue = obj.LevelConsumed;
        if (intValue != default(int))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(320, ProtoBuf.WireType.Variant, dest); global::ProtoBuf.ProtoWriter.WriteInt32(intValue, dest);
        }
        // PlayerModel stores Coins at field 400, while GameData stores its Coins at 575. Field
        // numbers are local to each message type, so members with the same name do not share a
        // number.
        intValue = obj.Coins;
        if (intValue != default(int))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(400, ProtoBuf.WireType.Variant, dest); global::ProtoBuf.ProtoWriter.WriteInt32(intValue, dest);
        }
        intValue = obj.CoinScore;
        if (intValue != default(int))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(410, ProtoBuf.WireType.Variant, dest); global::ProtoBuf.ProtoWriter.WriteInt32(intValue, dest);
        }
        System.Collections.Generic.Dictionary<string, System.DateTime> coinCollectionTime = obj.CoinCollectionTime;
        if (coinCollectionTime != null)
        {
            // Each coin collection time is a record whose value, a DateTime, is written through
            // BclHelpers as a further nested message at field 2.
            foreach (var item in coinCollectionTime)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(420, ProtoBuf.WireType.String, dest);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, dest);
                Write(item, dest);
                ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
        }
        System.Collections.Generic.Dictionary<GameModel.BoosterType, int> boosters = obj.Boosters;
        if (boosters != null)
        {
            // Boosters and ActivatedBoosters use the same BoosterType key codes but hold different
            // values: an int count at field 500 and a bool flag at field 510.
            foreach (var item in boosters)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(500, ProtoBuf.WireType.String, dest);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, dest);
                Write(item, dest);
                ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
        }
        System.Collections.Generic.Dictionary<GameModel.BoosterType, bool> activatedBoosters = obj.ActivatedBoosters;
        if (activatedBoosters != null)
        {
            foreach (var item in activatedBoosters)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(510, ProtoBuf.WireType.String, dest);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, dest);
                Write(item, dest);
                ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
        }
        // Each switch flag is written only when true. A profile with hints, music and sound all
        // off carries none of fields 600, 700 and 710. Reading it into a fresh PlayerModel leaves
        // those flags at whatever new PlayerModel() sets.
        bool boolValue = obj.HintsOn;
        if (boolValue != default(bool))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(600, ProtoBuf.WireType.Variant, dest); global::ProtoBuf.ProtoWriter.WriteBoolean(boolValue, dest);
        }
        boolValue = obj.MusicOn;
        if (boolValue != default(bool))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(700, ProtoBuf.WireType.Variant, dest); global::ProtoBuf.ProtoWriter.WriteBoolean(boolValue, dest);
        }
        boolValue = obj.SoundOn;
        if (boolValue != default(bool))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(710, ProtoBuf.WireType.Variant, dest); global::ProtoBuf.ProtoWriter.WriteBoolean(boolValue, dest);
        }
        boolValue = obj.DisabledVote;
        if (boolValue != default(bool))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(800, ProtoBuf.WireType.Variant, dest); global::ProtoBuf.ProtoWriter.WriteBoolean(boolValue, dest);
        }
        boolValue = obj.CastedVote;
        if (boolValue != default(bool))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(810, ProtoBuf.WireType.Variant, dest); global::ProtoBuf.ProtoWriter.WriteBoolean(boolValue, dest);
        }
        // PlayTimeSeconds is a double in Fixed64 form: eight bytes after a two-byte header,
        // because field 1000 shifted left by 3 is 8001.
        double doubleValue = obj.PlayTimeSeconds;
        if (doubleValue != default(double))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1000, ProtoBuf.WireType.Fixed64, dest); global::ProtoBuf.ProtoWriter.WriteDouble(doubleValue, dest);
        }
        System.Collections.Generic.Dictionary<GameModel.TutorialType, bool> completedTutorials = obj.CompletedTutorials;
        if (completedTutorials != null)
        {
            // An entry whose value is false is still written, because only the dictionary as a
            // whole is checked for null.
            foreach (var item in completedTutorials)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1100, ProtoBuf.WireType.String, dest);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, dest);
                Write(item, dest);
                ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
        }
        // Code1, Code2 and Code3 use the consecutive fields 2000 to 2002 and are written as int32
        // varints when non-zero. A negative value takes ten bytes, because WriteInt32 sign-extends
        // it to 64 bits.
        intValue = obj.Code1;
        if (intValue != default(int))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2000, ProtoBuf.WireType.Variant, dest); global::ProtoBuf.ProtoWriter.WriteInt32(intValue, dest);
        }
        intValue = obj.Code2;
        if (intValue != default(int))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2001, ProtoBuf.WireType.Variant, dest); global::ProtoBuf.ProtoWriter.WriteInt32(intValue, dest);
        }
        intValue = obj.Code3;
        if (intValue != default(int))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2002, ProtoBuf.WireType.Variant, dest); global::ProtoBuf.ProtoWriter.WriteInt32(intValue, dest);
        }
        System.Collections.Generic.Dictionary<string, int> winCounter = obj.WinCounter;
        if (winCounter != null)
        {
            // WinCounter, LoseCounter and MoneyCollected all use the string-to-int record layout,
            // at fields 3000, 3010 and 3020. The pair writer always writes the int, so a count of
            // zero still appears inside its entry.
            foreach (var item in winCounter)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3000, ProtoBuf.WireType.String, dest);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, dest);
                Write(item, dest);
                ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
        }
        System.Collections.Generic.Dictionary<string, int> loseCounter = obj.LoseCounter;
        if (loseCounter != null)
        {
            foreach (var item in loseCounter)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3010, ProtoBuf.WireType.String, dest);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, dest);
                Write(item, dest);
                ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
        }
        System.Collections.Generic.Dictionary<string, int> moneyCollected = obj.MoneyCollected;
        if (moneyCollected != null)
        {
            foreach (var item in moneyCollected)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3020, ProtoBuf.WireType.String, dest);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, dest);
                Write(item, dest);
                ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
        }
    }
    /// <summary>
    /// Follows the same rules as the GameData reader. The object is created on the first field, the
    /// last occurrence of a scalar wins, runs of dictionary entries are added to existing
    /// dictionaries, and unknown fields are skipped. A message with no fields still returns a new
    /// PlayerModel.
    /// </summary>
    private static GameModel.PlayerModel Read(GameModel.PlayerModel obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0) switch (field)
            {
                case 100:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.PlayerModel(), source);
                        obj.ModelVersionCode = source.ReadInt32();
                    }
                    break;
                case 200:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.PlayerModel(), source);
                        obj.GameIdCycle = source.ReadInt32();
                    }
                    break;
                case 300:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.PlayerModel(), source);
                        var token = ProtoBuf.ProtoReader.StartSubItem(source);
                        // CurrentGame is merged, not replaced. The existing GameData goes to its
                        // reader and is updated in place, so fields missing from the stream keep
                        // their old values. When CurrentGame is null the reader creates a new
                        // instance, and since Read(GameData) always returns one, the assignment
                        // below then takes effect.
                        var newVal = Read(obj.CurrentGame, source);
                        ProtoBuf.ProtoReader.EndSubItem(token, source);
                        if (newVal != null) obj.CurrentGame = newVal;
                    }
                    break;
                case 305:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.PlayerModel(), source);
                        var allocated = obj.SavedGames;
                        var orig = allocated;
                        if (allocated == null) allocated = new global::System.Collections.Generic.Dictionary<string, GameModel.GameData>();
                        int fieldNumber = source.FieldNumber;
                        do
                        {
                            // A saved-game entry without field 1 keeps the null key of this
                            // default pair. Dictionary rejects null keys, so such an entry makes
                            // the Add throw, and so does a key that is already present.
                            global::System.Collections.Generic.KeyValuePair<string, GameModel.GameData> value = default(global::System.Collections.Generic.KeyValuePair<string, GameModel.GameData>);
                            var token = ProtoBuf.ProtoReader.StartSubItem(source);
                            // The pair's GameData starts as null inside the default pair, so each
                            // saved game is read into a new instance even when the target
                            // dictionary already has an entry with that key.
                            var newValue = Read(value, source);
                            ProtoBuf.ProtoReader.EndSubItem(token, source);
                            ((global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<string, GameModel.GameData>>)allocated).Add(newValue);
                        } while (source.TryReadFieldHeader(fieldNumber));
                        if (orig != allocated) obj.SavedGames = allocated;
                    }
                    break;
                case 310:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.PlayerModel(), source);
                        obj.LevelUnlocked = source.ReadInt32();
                    }
                    break;
                case 320:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.PlayerModel(), source);
                        obj.LevelConsumed = source.ReadInt32();
                    }
                    break;
                case 400:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.PlayerModel(), source);
                        obj.Coins = source.ReadInt32();
                    }
                    break;
                case 410:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.PlayerModel(), source);
                        obj.CoinScore = source.ReadInt32();
                    }
                    break;
                case 420:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.PlayerModel(), source);
                        // Entries are added to any existing CoinCollectionTime, and each one's
                        // field 2 is decoded by BclHelpers.ReadDateTime inside the pair reader.
                        var allocated = obj.CoinCollectionTime;
                        var orig = allocated;
                        if (allocated == null) allocated = new global::System.Collections.Generic.Dictionary<string, global::System.DateTime>();
                        int fieldNumber = source.FieldNumber;
                        do
                        {
                            global::System.Collections.Generic.KeyValuePair<string, global::System.DateTime> value = default(global::System.Collections.Generic.KeyValuePair<string, global::System.DateTime>);
                            var token = ProtoBuf.ProtoReader.StartSubItem(source);
                            var newValue = Read(value, source);
                            ProtoBuf.ProtoReader.EndSubItem(token, source);
                            ((global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<string, global::System.DateTime>>)allocated).Add(newValue);
                        } while (source.TryReadFieldHeader(fieldNumber));
                        if (orig != allocated) obj.CoinCollectionTime = allocated;
                    }
                    break;
                case 500:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.PlayerModel(), source);
                        // An unmapped booster code in any entry throws from the pair reader. That
                        // ends the read of the whole profile, not only of that entry.
                        var allocated = obj.Boosters;
                        var orig = allocated;
                        if (allocated == null) allocated = new global::System.Collections.Generic.Dictionary<GameModel.BoosterType, int>();
                        int fieldNumber = source.FieldNumber;
                        do
                        {
                            global::System.Collections.Generic.KeyValuePair<GameModel.BoosterType, int> value = default(global::System.Collections.Generic.KeyValuePair<GameModel.BoosterType, int>);
                            var token = ProtoBuf.ProtoReader.StartSubItem(source);
                            var newValue = Read(value, source);
                            ProtoBuf.ProtoReader.EndSubItem(token, source);
                            ((global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<GameModel.BoosterType, int>>)allocated).Add(newValue);
                        } while (source.TryReadFieldHeader(fieldNumber));
                        if (orig != allocated) obj.Boosters = allocated;
                    }
                    break;
                case 510:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.PlayerModel(), source);
                        var allocated = obj.ActivatedBoosters;
                        var orig = allocated;
                        if (allocated == null) allocated = new global::System.Collections.Generic.Dictionary<GameModel.BoosterType, bool>();
                        int fieldNumber = source.FieldNumber;
                        do
                        {
                            global::System.Collections.Generic.KeyValuePair<GameModel.BoosterType, bool> value = default(global::System.Collections.Generic.KeyValuePair<GameModel.BoosterType, bool>);
                            var token = ProtoBuf.ProtoReader.StartSubItem(source);
                            var newValue = Read(value, source);
                            ProtoBuf.ProtoReader.EndSubItem(token, source);
                            ((global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<GameModel.BoosterType, bool>>)allocated).Add(newValue);
                        } while (source.TryReadFieldHeader(fieldNumber));
                        if (orig != allocated) obj.ActivatedBoosters = allocated;
                    }
                    break;
                case 600:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.PlayerModel(), source);
                        obj.HintsOn = source.ReadBoolean();
                    }
                    break;
                case 700:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.PlayerModel(), source);
                        obj.MusicOn = source.ReadBoolean();
                    }
                    break;
                case 710:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.PlayerModel(), source);
                        obj.SoundOn = source.ReadBoolean();
                    }
                    break;
                case 800:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.PlayerModel(), source);
                        obj.DisabledVote = source.ReadBoolean();
                    }
                    break;
                case 810:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.PlayerModel(), source);
                        obj.CastedVote = source.ReadBoolean();
                    }
                    break;
                case 1000:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.PlayerModel(), source);
                        obj.PlayTimeSeconds = source.ReadDouble();
                    }
                    break;
                case 1100:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.PlayerModel(), source);
                        // Completed tutorials are added to the existing dictionary. An entry whose
                        // key is not one of the twelve mapped codes throws from the pair reader.
                        var allocated = obj.CompletedTutorials;
                        var orig = allocated;
                        if (allocated == null) allocated = new global::System.Collections.Generic.Dictionary<GameModel.TutorialType, bool>();
                        int fieldNumber = source.FieldNumber;
                        do
                        {
                            global::System.Collections.Generic.KeyValuePair<GameModel.TutorialType, bool> value = default(global::System.Collections.Generic.KeyValuePair<GameModel.TutorialType, bool>);
                            var token = ProtoBuf.ProtoReader.StartSubItem(source);
                            var newValue = Read(value, source);
                            ProtoBuf.ProtoReader.EndSubItem(token, source);
                            ((global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<GameModel.TutorialType, bool>>)allocated).Add(newValue);
                        } while (source.TryReadFieldHeader(fieldNumber));
                        if (orig != allocated) obj.CompletedTutorials = allocated;
                    }
                    break;
                case 2000:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.PlayerModel(), source);
                        obj.Code1 = source.ReadInt32();
                    }
                    break;
                case 2001:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.PlayerModel(), source);
                        obj.Code2 = source.ReadInt32();
                    }
                    break;
                case 2002:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.PlayerModel(), source);
                        obj.Code3 = source.ReadInt32();
                    }
                    break;
                case 3000:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.PlayerModel(), source);
                        // WinCounter, LoseCounter and MoneyCollected are read the same way and
                        // differ only in field number and target property. A copy of this case for
                        // a new counter needs the field number, the property it reads and the
                        // property it assigns changed together.
                        var allocated = obj.WinCounter;
                        var orig = allocated;
                        if (allocated == null) allocated = new global::System.Collections.Generic.Dictionary<string, int>();
                        int fieldNumber = source.FieldNumber;
                        do
                        {
                            global::System.Collections.Generic.KeyValuePair<string, int> value = default(global::System.Collections.Generic.KeyValuePair<string, int>);
                            var token = ProtoBuf.ProtoReader.StartSubItem(source);
                            var newValue = Read(value, source);
                            ProtoBuf.ProtoReader.EndSubItem(token, source);
                            ((global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<string, int>>)allocated).Add(newValue);
                        } while (source.TryReadFieldHeader(fieldNumber));
                        if (orig != allocated) obj.WinCounter = allocated;
                    }
                    break;
                case 3010:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.PlayerModel(), source);
                        var allocated = obj.LoseCounter;
                        var orig = allocated;
                        if (allocated == null) allocated = new global::System.Collections.Generic.Dictionary<string, int>();
                        int fieldNumber = source.FieldNumber;
                        do
                        {
                            global::System.Collections.Generic.KeyValuePair<string, int> value = default(global::System.Collections.Generic.KeyValuePair<string, int>);
                            var token = ProtoBuf.ProtoReader.StartSubItem(source);
                            var newValue = Read(value, source);
                            ProtoBuf.ProtoReader.EndSubItem(token, source);
                            ((global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<string, int>>)allocated).Add(newValue);
                        } while (source.TryReadFieldHeader(fieldNumber));
                        if (orig != allocated) obj.LoseCounter = allocated;
                    }
                    break;
                case 3020:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.PlayerModel(), source);
                        var allocated = obj.MoneyCollected;
                        var orig = allocated;
                        if (allocated == null) allocated = new global::System.Collections.Generic.Dictionary<string, int>();
                        int fieldNumber = source.FieldNumber;
                        do
                        {
                            global::System.Collections.Generic.KeyValuePair<string, int> value = default(global::System.Collections.Generic.KeyValuePair<string, int>);
                            var token = ProtoBuf.ProtoReader.StartSubItem(source);
                            var newValue = Read(value, source);
                            ProtoBuf.ProtoReader.EndSubItem(token, source);
                            ((global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<string, int>>)allocated).Add(newValue);
                        } while (source.TryReadFieldHeader(fieldNumber));
                        if (orig != allocated) obj.MoneyCollected = allocated;
                    }
                    break;
                default:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.PlayerModel(), source);
                        source.SkipField();
                    }
                    break;
            }
        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.PlayerModel(), source);
        return obj;
    }

    /// <summary>
    /// ScoreData holds only its Rows list, written as one field-100 record per row in list order. A
    /// null list writes no fields.
    /// </summary>
    private static void Write(GameModel.ScoreData obj, ProtoBuf.ProtoWriter dest)
    {
        if (obj.GetType() != typeof(GameModel.ScoreData)) { ThrowUnexpectedSubtype(typeof(GameModel.ScoreData), obj.GetType()); }
        global::System.Collections.Generic.List<GameModel.ScoreRow> rows = obj.Rows;
        if (rows != null)
        {
            // Every element must be non-null, because Write(ScoreRow) calls GetType on its
            // argument before anything else.
            foreach (var item in rows)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(100, ProtoBuf.WireType.String, dest);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(item, dest);
                Write(item, dest);
                ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
        }
    }
    /// <summary>
    /// Rows are appended to the existing list when there is one, so reading a stream into a
    /// populated ScoreData extends it. Each row is read into a new ScoreRow, because null is passed
    /// as the starting instance.
    /// </summary>
    private static GameModel.ScoreData Read(GameModel.ScoreData obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0) switch (field)
            {
                case 100:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.ScoreData(), source);
                        global::System.Collections.Generic.List<GameModel.ScoreRow> allocated = obj.Rows;
                        var orig = allocated;
                        if (allocated == null) allocated = new global::System.Collections.Generic.List<GameModel.ScoreRow>();
                        int fieldNumber = source.FieldNumber;
                        do
                        {
                            var token = ProtoBuf.ProtoReader.StartSubItem(source);
                            var row = Read((GameModel.ScoreRow)null, source);
                            ProtoBuf.ProtoReader.EndSubItem(token, source);
                            ((global::System.Collections.Generic.ICollection<GameModel.ScoreRow>)allocated).Add(row);
                        } while (source.TryReadFieldHeader(fieldNumber));
                        if (orig != allocated) obj.Rows = allocated;
                    }
                    break;
                default:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.ScoreData(), source);
                        source.SkipField();
                    }
                    break;
            }
        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.ScoreData(), source);
        return obj;
    }

    /// <summary>
    /// Writes one score row. Date is the one field written unconditionally, so every row carries
    /// field 200 even when it holds default(DateTime).
    /// </summary>
    private static void Write(GameModel.ScoreRow obj, ProtoBuf.ProtoWriter dest)
    {
        if (obj.GetType() != typeof(GameModel.ScoreRow)) { ThrowUnexpectedSubtype(typeof(GameModel.ScoreRow), obj.GetType()); }
        int intValue = obj.GameVersionCode;
        if (intValue != default(int))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest); global::ProtoBuf.ProtoWriter.WriteInt32(intValue, dest);
        }
        intValue = obj.GameId;
        if (intValue != default(int))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(100, ProtoBuf.WireType.Variant, dest); global::ProtoBuf.ProtoWriter.WriteInt32(intValue, dest);
        }
        global::System.DateTime date = obj.Date;
        // BclHelpers.WriteDateTime writes the date as a nested message, which is why the header
        // uses the String wire type.
        ProtoBuf.ProtoWriter.WriteFieldHeader(200, ProtoBuf.WireType.String, dest); ProtoBuf.BclHelpers.WriteDateTime(date, dest);
        long longValue = obj.Score;
        if (longValue != default(long))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(300, ProtoBuf.WireType.Variant, dest); global::ProtoBuf.ProtoWriter.WriteInt64(longValue, dest);
        }
    }
    /// <summary>
    /// Fields may arrive in any order. A row with no fields still comes back as a new ScoreRow with
    /// default members.
    /// </summary>
    private static GameModel.ScoreRow Read(GameModel.ScoreRow obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0) switch (field)
            {
                case 1:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.ScoreRow(), source);
                        obj.GameVersionCode = source.ReadInt32();
                    }
                    break;
                case 100:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.ScoreRow(), source);
                        obj.GameId = source.ReadInt32();
                    }
                    break;
                case 200:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.ScoreRow(), source);
                        obj.Date = ProtoBuf.BclHelpers.ReadDateTime(source);
                    }
                    break;
                case 300:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.ScoreRow(), source);
                        obj.Score = source.ReadInt64();
                    }
                    break;
                default:
                    {
                        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.ScoreRow(), source);
                        source.SkipField();
                    }
                    break;
            }
        if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new GameModel.ScoreRow(), source);
        return obj;
    }

    /// <summary>
    /// Writes a board cell as up to three varints: the cell-type code at field 100, the effect code
    /// at field 200 and the blocked flag at field 300. Each is left out when it equals its type's
    /// default. Unlike the class writers there is no runtime-type check.
    /// </summary>
    private static void Write(GameModel.SerializedCell obj, ProtoBuf.ProtoWriter dest)
    {
        var variant = obj.CellType;
        // The comparison is with the enum's zero value and happens before the switch. When it
        // matches, neither the header nor a code is written, and a reader keeps its starting
        // CellType.
        if (variant != default(GameModel.CellType))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(100, ProtoBuf.WireType.Variant, dest);
            // The codes are tens for the colours, so Red is 10 and Purple is 70, and the hole
            // kinds start at 1000. These numbers are what the stream holds regardless of the
            // enum's own underlying values, so they must match the Read switch exactly.
            switch (variant)
            {
                case GameModel.CellType.None:
                    ProtoBuf.ProtoWriter.WriteInt32(0, dest);
                    break;
                case GameModel.CellType.Red:
                    ProtoBuf.ProtoWriter.WriteInt32(10, dest);
                    break;
                case GameModel.CellType.Orange:
                    ProtoBuf.ProtoWriter.WriteInt32(20, dest);
                    break;
                case GameModel.CellType.Yellow:
                    ProtoBuf.ProtoWriter.WriteInt32(30, dest);
                    break;
                case GameModel.CellType.Green:
                    ProtoBuf.ProtoWriter.WriteInt32(40, dest);
                    break;
                case GameModel.CellType.Cyan:
                    ProtoBuf.ProtoWriter.WriteInt32(50, dest);
                    break;
                case GameModel.CellType.Blue:
                    ProtoBuf.ProtoWriter.WriteInt32(60, dest);
                    break;
                case GameModel.CellType.Purple:
                    ProtoBuf.ProtoWriter.WriteInt32(70, dest);
                    break;
                case GameModel.CellType.White:
                    ProtoBuf.ProtoWriter.WriteInt32(80, dest);
                    break;
                case GameModel.CellType.HoleWood:
                    ProtoBuf.ProtoWriter.WriteInt32(1000, dest);
                    break;
                case GameModel.CellType.HoleIron:
                    ProtoBuf.ProtoWriter.WriteInt32(1010, dest);
                    break;
                case GameModel.CellType.HoleStone:
                    ProtoBuf.ProtoWriter.WriteInt32(1020, dest);
                    break;
                // A CellType value outside the twelve listed members reaches ThrowEnumException,
                // so a value cast from an arbitrary int cannot be written.
                default:
                    ProtoBuf.ProtoWriter.ThrowEnumException(dest, variant);
                    break;
            }
        }
        var effectVariant = obj.EffectType;
        if (effectVariant != default(GameModel.EffectType))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(200, ProtoBuf.WireType.Variant, dest);
            // The effect codes are 0, 1, 2, 7, 8, 10 and 100. For example, Vertical is written as
            // 8 and BothLines as 10, while 3 to 6 and 9 belong to no member and throw when read.
            switch (effectVariant)
            {
                case GameModel.EffectType.None:
                    ProtoBuf.ProtoWriter.WriteInt32(0, dest);
                    break;
                case GameModel.EffectType.NineCells:
                    ProtoBuf.ProtoWriter.WriteInt32(1, dest);
                    break;
                case GameModel.EffectType.Horizontal:
                    ProtoBuf.ProtoWriter.WriteInt32(2, dest);
                    break;
                case GameModel.EffectType.Random:
                    ProtoBuf.ProtoWriter.WriteInt32(7, dest);
                    break;
                case GameModel.EffectType.Vertical:
                    ProtoBuf.ProtoWriter.WriteInt32(8, dest);
                    break;
                case GameModel.EffectType.BothLines:
                    ProtoBuf.ProtoWriter.WriteInt32(10, dest);
                    break;
                case GameModel.EffectType.HyperColor:
                    ProtoBuf.ProtoWriter.WriteInt32(100, dest);
                    break;
                default:
                    ProtoBuf.ProtoWriter.ThrowEnumException(dest, effectVariant);
                    break;
            }
        }
        bool boolValue = obj.IsBlocked;
        if (boolValue != default(bool))
        {
            // IsBlocked is written only when true, as varint 1 under field 300.
            ProtoBuf.ProtoWriter.WriteFieldHeader(300, ProtoBuf.WireType.Variant, dest); global::ProtoBuf.ProtoWriter.WriteBoolean(boolValue, dest);
        }
    }
    /// <summary>
    /// Fills the cell it is given and returns it. There is no null check and no NoteObject call
    /// here. Fields missing from the record keep the starting value, which callers supply as
    /// default(GameModel.SerializedCell).
    /// </summary>
    private static GameModel.SerializedCell Read(GameModel.SerializedCell obj, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0) switch (field)
            {
                case 100:
                    {
                        // The raw varint is mapped back through the writer's table. An unmatched
                        // number, for instance 15, reaches ThrowEnumException, and the read stops
                        // with an exception.
                        int rawCellType = source.ReadInt32();
                        switch (rawCellType)
                        {
                            case 0:
                                obj.CellType = GameModel.CellType.None;
                                break;
                            case 10:
                                obj.CellType = GameModel.CellType.Red;
                                break;
                            case 20:
                                obj.CellType = GameModel.CellType.Orange;
                                break;
                            case 30:
                                obj.CellType = GameModel.CellType.Yellow;
                                break;
                            case 40:
                                obj.CellType = GameModel.CellType.Green;
                                break;
                            case 50:
                                obj.CellType = GameModel.CellType.Cyan;
                                break;
                            case 60:
                                obj.CellType = GameModel.CellType.Blue;
                                break;
                            case 70:
                                obj.CellType = GameModel.CellType.Purple;
                                break;
                            case 80:
                                obj.CellType = GameModel.CellType.White;
                                break;
                            case 1000:
                                obj.CellType = GameModel.CellType.HoleWood;
                                break;
                            case 1010:
                                obj.CellType = GameModel.CellType.HoleIron;
                                break;
                            case 1020:
                                obj.CellType = GameModel.CellType.HoleStone;
                                break;
                            default:
                                source.ThrowEnumException(typeof(GameModel.CellType), rawCellType);
                                break;
                        }
                    }
                    break;
                case 200:
                    {
                        int rawEffectType = source.ReadInt32();
                        switch (rawEffectType)
                        {
                            case 0:
                                obj.EffectType = GameModel.EffectType.None;
                                break;
                            case 1:
                                obj.EffectType = GameModel.EffectType.NineCells;
                                break;
                            case 2:
                                obj.EffectType = GameModel.EffectType.Horizontal;
                                break;
                            case 7:
                                obj.EffectType = GameModel.EffectType.Random;
                                break;
                            case 8:
                                obj.EffectType = GameModel.EffectType.Vertical;
                                break;
                            case 10:
                                obj.EffectType = GameModel.EffectType.BothLines;
                                break;
                            case 100:
                                obj.EffectType = GameModel.EffectType.HyperColor;
                                break;
                            default:
                                source.ThrowEnumException(typeof(GameModel.EffectType), rawEffectType);
                                break;
                        }
                    }
                    break;
                case 300:
                    obj.IsBlocked = source.ReadBoolean();
                    break;
                default:
                    // Unknown fields inside a cell are skipped, so cell records carrying extra
                    // fields still load.
                    source.SkipField();
                    break;
            }
        return obj;
    }
    /// <summary>
    /// Writes one CollectedItems entry as key field 1 and then value field 2. Both are always
    /// written, so a count of 0 still produces header 16 followed by byte 0.
    /// </summary>
    private static void Write(System.Collections.Generic.KeyValuePair<GameModel.CellType, int> obj, ProtoBuf.ProtoWriter dest)
    {
        var variant = obj.Key;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        switch (variant)
        {
            case GameModel.CellType.None:
                ProtoBuf.ProtoWriter.WriteInt32(0, dest);
                break;
            case GameModel.CellType.Red:
                ProtoBuf.ProtoWriter.WriteInt32(10, dest);
                break;
            case GameModel.CellType.Orange:
                ProtoBuf.ProtoWriter.WriteInt32(20, dest);
                break;
            case GameModel.CellType.Yellow:
                ProtoBuf.ProtoWriter.WriteInt32(30, dest);
                break;
            case GameModel.CellType.Green:
                ProtoBuf.ProtoWriter.WriteInt32(40, dest);
                break;
            case GameModel.CellType.Cyan:
                ProtoBuf.ProtoWriter.WriteInt32(50, dest);
                break;
            case GameModel.CellType.Blue:
                ProtoBuf.ProtoWriter.WriteInt32(60, dest);
                break;
            case GameModel.CellType.Purple:
                ProtoBuf.ProtoWriter.WriteInt32(70, dest);
                break;
            case GameModel.CellType.White:
                ProtoBuf.ProtoWriter.WriteInt32(80, dest);
                break;
            case GameModel.CellType.HoleWood:
                ProtoBuf.ProtoWriter.WriteInt32(1000, dest);
                break;
            case GameModel.CellType.HoleIron:
                ProtoBuf.ProtoWriter.WriteInt32(1010, dest);
                break;
            case GameModel.CellType.HoleStone:
                ProtoBuf.ProtoWriter.WriteInt32(1020, dest);
                break;
            default:
                ProtoBuf.ProtoWriter.ThrowEnumException(dest, variant);
                break;
        }
        int val = obj.Value;
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
        global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
    }
    /// <summary>
    /// Starts from the key and value of the pair passed in, lets fields 1 and 2 replace them, and
    /// returns a new pair, because a KeyValuePair cannot be changed after it is built. A record
    /// holding only field 2 with the value 4 returns the zero CellType paired with 4. A record with
    /// neither field returns the starting pair unchanged.
    /// </summary>
    private static System.Collections.Generic.KeyValuePair<GameModel.CellType, int> Read(System.Collections.Generic.KeyValuePair<GameModel.CellType, int> value, ProtoBuf.ProtoReader source)
    {
        GameModel.CellType finalKey = value.Key;
        int finalValue = value.Value;
        int field;
        while ((field = source.ReadFieldHeader()) > 0) switch (field)
            {
                case 1:
                    // The key is a raw code decoded with the same table Write uses. If field 1
                    // appears more than once, the last key in the record wins.
                    int rawKey = source.ReadInt32();
                    switch (rawKey)
                    {
                        case 0: finalKey = GameModel.CellType.None; break;
                        case 10: finalKey = GameModel.CellType.Red; break;
                        case 20: finalKey = GameModel.CellType.Orange; break;
                        case 30: finalKey = GameModel.CellType.Yellow; break;
                        case 40: finalKey = GameModel.CellType.Green; break;
                        case 50: finalKey = GameModel.CellType.Cyan; break;
                        case 60: finalKey = GameModel.CellType.Blue; break;
                        case 70: finalKey = GameModel.CellType.Purple; break;
                        case 80: finalKey = GameModel.CellType.White; break;
                        case 1000: finalKey = GameModel.CellType.HoleWood; break;
                        case 1010: finalKey = GameModel.CellType.HoleIron; break;
                        case 1020: finalKey = GameModel.CellType.HoleStone; break;
                        default: source.ThrowEnumException(typeof(GameModel.CellType), rawKey); break;
                    }
                    break;
                case 2:
                    finalValue = source.ReadInt32();
                    break;
                default:
                    source.SkipField();
                    break;
            }
        value = new global::System.Collections.Generic.KeyValuePair<GameModel.CellType, int>(finalKey, finalValue);
        return value;
    }
    /// <summary>
    /// EffectCount entries use the effect code table. For example, a HyperColor count of 3 becomes
    /// the four bytes 8, 100, 16 and 3: header, key code, header, count.
    /// </summary>
    private static void Write(System.Collections.Generic.KeyValuePair<GameModel.EffectType, int> obj, ProtoBuf.ProtoWriter dest)
    {
        var variant = obj.Key;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        switch (variant)
        {
            case GameModel.EffectType.None:
                ProtoBuf.ProtoWriter.WriteInt32(0, dest);
                break;
            case GameModel.EffectType.NineCells:
                ProtoBuf.ProtoWriter.WriteInt32(1, dest);
                break;
            case GameModel.EffectType.Horizontal:
                ProtoBuf.ProtoWriter.WriteInt32(2, dest);
                break;
            case GameModel.EffectType.Random:
                ProtoBuf.ProtoWriter.WriteInt32(7, dest);
                break;
            case GameModel.EffectType.Vertical:
                ProtoBuf.ProtoWriter.WriteInt32(8, dest);
                break;
            case GameModel.EffectType.BothLines:
                ProtoBuf.ProtoWriter.WriteInt32(10, dest);
                break;
            case GameModel.EffectType.HyperColor:
                ProtoBuf.ProtoWriter.WriteInt32(100, dest);
                break;
            default:
                ProtoBuf.ProtoWriter.ThrowEnumException(dest, variant);
                break;
        }
        int val = obj.Value;
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
        global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
    }
    /// <summary>
    /// Has the same shape as the cell-type pair reader, and only the code table differs. An unknown
    /// code throws before the pair is built.
    /// </summary>
    private static System.Collections.Generic.KeyValuePair<GameModel.EffectType, int> Read(System.Collections.Generic.KeyValuePair<GameModel.EffectType, int> value, ProtoBuf.ProtoReader source)
    {
        GameModel.EffectType finalKey = value.Key;
        int finalValue = value.Value;
        int field;
        while ((field = source.ReadFieldHeader()) > 0) switch (field)
            {
                case 1:
                    int rawKey = source.ReadInt32();
                    switch (rawKey)
                    {
                        case 0: finalKey = GameModel.EffectType.None; break;
                        case 1: finalKey = GameModel.EffectType.NineCells; break;
                        case 2: finalKey = GameModel.EffectType.Horizontal; break;
                        case 7: finalKey = GameModel.EffectType.Random; break;
                        case 8: finalKey = GameModel.EffectType.Vertical; break;
                        case 10: finalKey = GameModel.EffectType.BothLines; break;
                        case 100: finalKey = GameModel.EffectType.HyperColor; break;
                        default: source.ThrowEnumException(typeof(GameModel.EffectType), rawKey); break;
                    }
                    break;
                case 2:
                    finalValue = source.ReadInt32();
                    break;
                default:
                    source.SkipField();
                    break;
            }
        value = new global::System.Collections.Generic.KeyValuePair<GameModel.EffectType, int>(finalKey, finalValue);
        return value;
    }
    /// <summary>
    /// A saved-game entry writes its string key at field 1, left out when null, and its GameData as
    /// a nested message at field 2, also left out when null. An entry with a null GameData
    /// therefore reads back as a pair whose value is null.
    /// </summary>
    private static void Write(System.Collections.Generic.KeyValuePair<string, GameModel.GameData> obj, ProtoBuf.ProtoWriter dest)
    {
        string key = obj.Key;
        if (key != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest); global::ProtoBuf.ProtoWriter.WriteString(key, dest);
        }
        GameModel.GameData val = obj.Value;
        if (val != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(val, dest);
            Write(val, dest);
            ProtoBuf.ProtoWriter.EndSubItem(token, dest);
        }
    }
    /// <summary>
    /// Field 2 is merged into finalValue, which starts as the value of the pair passed in. For a
    /// default pair that is null, so Read(GameData) creates a new instance. A repeated field 2 in
    /// the same record merges into the instance created by the first.
    /// </summary>
    private static System.Collections.Generic.KeyValuePair<string, GameModel.GameData> Read(System.Collections.Generic.KeyValuePair<string, GameModel.GameData> value, ProtoBuf.ProtoReader source)
    {
        string finalKey = value.Key;
        GameModel.GameData finalValue = value.Value;
        int field;
        while ((field = source.ReadFieldHeader()) > 0) switch (field)
            {
                case 1:
                    string readKey = source.ReadString();
                    if (readKey != null) finalKey = readKey;
                    break;
                case 2:
                    {
                        var token = ProtoBuf.ProtoReader.StartSubItem(source);
                        var newVal = Read(finalValue, source);
                        ProtoBuf.ProtoReader.EndSubItem(token, source);
                        if (newVal != null) finalValue = newVal;
                    }
                    break;
                default:
                    source.SkipField();
                    break;
            }
        value = new global::System.Collections.Generic.KeyValuePair<string, GameModel.GameData>(finalKey, finalValue);
        return value;
    }
    /// <summary>
    /// The DateTime value is written unconditionally, so an entry always contains field 2, even for
    /// default(DateTime).
    /// </summary>
    private static void Write(System.Collections.Generic.KeyValuePair<string, System.DateTime> obj, ProtoBuf.ProtoWriter dest)
    {
        string key = obj.Key;
        if (key != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest); global::ProtoBuf.ProtoWriter.WriteString(key, dest);
        }
        global::System.DateTime val = obj.Value;
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest); ProtoBuf.BclHelpers.WriteDateTime(val, dest);
    }
    /// <summary>
    /// A record without field 2 keeps the starting DateTime, which is default(DateTime) for the new
    /// pairs the PlayerModel reader passes in.
    /// </summary>
    private static System.Collections.Generic.KeyValuePair<string, System.DateTime> Read(System.Collections.Generic.KeyValuePair<string, System.DateTime> value, ProtoBuf.ProtoReader source)
    {
        string finalKey = value.Key;
        global::System.DateTime finalValue = value.Value;
        int field;
        while ((field = source.ReadFieldHeader()) > 0) switch (field)
            {
                case 1:
                    string readKey = source.ReadString();
                    if (readKey != null) finalKey = readKey;
                    break;
                case 2:
                    finalValue = ProtoBuf.BclHelpers.ReadDateTime(source);
                    break;
                default:
                    source.SkipField();
                    break;
            }
        value = new global::System.Collections.Generic.KeyValuePair<string, global::System.DateTime>(finalKey, finalValue);
        return value;
    }
    /// <summary>
    /// Writes one Boosters entry. The count follows the key as field 2 and is written even when 0,
    /// so a zero stock is kept as an explicit entry.
    /// </summary>
    private static void Write(System.Collections.Generic.KeyValuePair<GameModel.BoosterType, int> obj, ProtoBuf.ProtoWriter dest)
    {
        var variant = obj.Key;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        // Booster codes are steps of 100, from 0 to 700, each equal to the member's value. The
        // entry is written even when the key is the enum default, because pair keys are not skipped
        // on default.
        switch (variant)
        {
            case GameModel.BoosterType.None:
                ProtoBuf.ProtoWriter.WriteInt32(0, dest);
                break;
            case GameModel.BoosterType.Shuffle:
                ProtoBuf.ProtoWriter.WriteInt32(100, dest);
                break;
            case GameModel.BoosterType.Moves:
                ProtoBuf.ProtoWriter.WriteInt32(200, dest);
                break;
            case GameModel.BoosterType.RemoveItem:
                ProtoBuf.ProtoWriter.WriteInt32(300, dest);
                break;
            case GameModel.BoosterType.Hypercolor:
                ProtoBuf.ProtoWriter.WriteInt32(400, dest);
                break;
            case GameModel.BoosterType.Horizontal:
                ProtoBuf.ProtoWriter.WriteInt32(500, dest);
                break;
            case GameModel.BoosterType.Vertical:
                ProtoBuf.ProtoWriter.WriteInt32(600, dest);
                break;
            case GameModel.BoosterType.BothLines:
                ProtoBuf.ProtoWriter.WriteInt32(700, dest);
                break;
            default:
                ProtoBuf.ProtoWriter.ThrowEnumException(dest, variant);
                break;
        }
        int val = obj.Value;
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
        global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
    }
    /// <summary>
    /// For example, the record bytes 8, 200, 1, 16, 5 carry key code 200 and count 5, which gives
    /// Moves paired with 5. The code 200 takes two varint bytes because it is more than 127.
    /// </summary>
    private static System.Collections.Generic.KeyValuePair<GameModel.BoosterType, int> Read(System.Collections.Generic.KeyValuePair<GameModel.BoosterType, int> value, ProtoBuf.ProtoReader source)
    {
        GameModel.BoosterType finalKey = value.Key;
        int finalValue = value.Value;
        int field;
        while ((field = source.ReadFieldHeader()) > 0) switch (field)
            {
                case 1:
                    int rawKey = source.ReadInt32();
                    switch (rawKey)
                    {
                        case 0: finalKey = GameModel.BoosterType.None; break;
                        case 100: finalKey = GameModel.BoosterType.Shuffle; break;
                        case 200: finalKey = GameModel.BoosterType.Moves; break;
                        case 300: finalKey = GameModel.BoosterType.RemoveItem; break;
                        case 400: finalKey = GameModel.BoosterType.Hypercolor; break;
                        case 500: finalKey = GameModel.BoosterType.Horizontal; break;
                        case 600: finalKey = GameModel.BoosterType.Vertical; break;
                        case 700: finalKey = GameModel.BoosterType.BothLines; break;
                        default: source.ThrowEnumException(typeof(GameModel.BoosterType), rawKey); break;
                    }
                    break;
                case 2:
                    finalValue = source.ReadInt32();
                    break;
                default:
                    source.SkipField();
                    break;
            }
        value = new global::System.Collections.Generic.KeyValuePair<GameModel.BoosterType, int>(finalKey, finalValue);
        return value;
    }
    /// <summary>
    /// ActivatedBoosters entries use the same booster code table. The bool is written even when
    /// false, as varint 0 under field 2.
    /// </summary>
    private static void Write(System.Collections.Generic.KeyValuePair<GameModel.BoosterType, bool> obj, ProtoBuf.ProtoWriter dest)
    {
        var variant = obj.Key;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        switch (variant)
        {
            case GameModel.BoosterType.None:
                ProtoBuf.ProtoWriter.WriteInt32(0, dest);
                break;
            case GameModel.BoosterType.Shuffle:
                ProtoBuf.ProtoWriter.WriteInt32(100, dest);
                break;
            case GameModel.BoosterType.Moves:
                ProtoBuf.ProtoWriter.WriteInt32(200, dest);
                break;
            case GameModel.BoosterType.RemoveItem:
                ProtoBuf.ProtoWriter.WriteInt32(300, dest);
                break;
            case GameModel.BoosterType.Hypercolor:
                ProtoBuf.ProtoWriter.WriteInt32(400, dest);
                break;
            case GameModel.BoosterType.Horizontal:
                ProtoBuf.ProtoWriter.WriteInt32(500, dest);
                break;
            case GameModel.BoosterType.Vertical:
                ProtoBuf.ProtoWriter.WriteInt32(600, dest);
                break;
            case GameModel.BoosterType.BothLines:
                ProtoBuf.ProtoWriter.WriteInt32(700, dest);
                break;
            default:
                ProtoBuf.ProtoWriter.ThrowEnumException(dest, variant);
                break;
        }
        bool val = obj.Value;
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
        global::ProtoBuf.ProtoWriter.WriteBoolean(val, dest);
    }
    /// <summary>
    /// A record without field 2 gives false, the default bool, for the decoded key. A record
    /// without field 1 keeps the enum's zero key.
    /// </summary>
    private static System.Collections.Generic.KeyValuePair<GameModel.BoosterType, bool> Read(System.Collections.Generic.KeyValuePair<GameModel.BoosterType, bool> value, ProtoBuf.ProtoReader source)
    {
        GameModel.BoosterType finalKey = value.Key;
        bool finalValue = value.Value;
        int field;
        while ((field = source.ReadFieldHeader()) > 0) switch (field)
            {
                case 1:
                    int rawKey = source.ReadInt32();
                    switch (rawKey)
                    {
                        case 0: finalKey = GameModel.BoosterType.None; break;
                        case 100: finalKey = GameModel.BoosterType.Shuffle; break;
                        case 200: finalKey = GameModel.BoosterType.Moves; break;
                        case 300: finalKey = GameModel.BoosterType.RemoveItem; break;
                        case 400: finalKey = GameModel.BoosterType.Hypercolor; break;
                        case 500: finalKey = GameModel.BoosterType.Horizontal; break;
                        case 600: finalKey = GameModel.BoosterType.Vertical; break;
                        case 700: finalKey = GameModel.BoosterType.BothLines; break;
                        default: source.ThrowEnumException(typeof(GameModel.BoosterType), rawKey); break;
                    }
                    break;
                case 2:
                    finalValue = source.ReadBoolean();
                    break;
                default:
                    source.SkipField();
                    break;
            }
        value = new global::System.Collections.Generic.KeyValuePair<GameModel.BoosterType, bool>(finalKey, finalValue);
        return value;
    }
    /// <summary>
    /// Writes one CompletedTutorials entry: the tutorial code at field 1 and the completion flag at
    /// field 2, both always written.
    /// </summary>
    private static void Write(System.Collections.Generic.KeyValuePair<GameModel.TutorialType, bool> obj, ProtoBuf.ProtoWriter dest)
    {
        var variant = obj.Key;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        // Tutorial codes skip 300. None is 0, Swap is 100 and PowerUp is 200. Hyperstar through
        // Welcome run from 400 to 1200. For example, Shop is stored as 800. Reading 300 throws.
        switch (variant)
        {
            case GameModel.TutorialType.None:
                ProtoBuf.ProtoWriter.WriteInt32(0, dest);
                break;
            case GameModel.TutorialType.Swap:
                ProtoBuf.ProtoWriter.WriteInt32(100, dest);
                break;
            case GameModel.TutorialType.PowerUp:
                ProtoBuf.ProtoWriter.WriteInt32(200, dest);
                break;
            case GameModel.TutorialType.Hyperstar:
                ProtoBuf.ProtoWriter.WriteInt32(400, dest);
                break;
            case GameModel.TutorialType.BoosterRemove:
                ProtoBuf.ProtoWriter.WriteInt32(500, dest);
                break;
            case GameModel.TutorialType.BoosterShuffle:
                ProtoBuf.ProtoWriter.WriteInt32(600, dest);
                break;
            case GameModel.TutorialType.BoosterMoves:
                ProtoBuf.ProtoWriter.WriteInt32(700, dest);
                break;
            case GameModel.TutorialType.Shop:
                ProtoBuf.ProtoWriter.WriteInt32(800, dest);
                break;
            case GameModel.TutorialType.Block:
                ProtoBuf.ProtoWriter.WriteInt32(900, dest);
                break;
            case GameModel.TutorialType.Collect:
                ProtoBuf.ProtoWriter.WriteInt32(1000, dest);
                break;
            case GameModel.TutorialType.PreGameBoosters:
                ProtoBuf.ProtoWriter.WriteInt32(1100, dest);
                break;
            case GameModel.TutorialType.Welcome:
                ProtoBuf.ProtoWriter.WriteInt32(1200, dest);
                break;
            default:
                ProtoBuf.ProtoWriter.ThrowEnumException(dest, variant);
                break;
        }
        bool val = obj.Value;
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
        global::ProtoBuf.ProtoWriter.WriteBoolean(val, dest);
    }
    /// <summary>
    /// The read table matches the write table entry for entry. A new TutorialType member needs a
    /// code in both switches, and in the bare-enum pair further down, or writing it throws.
    /// </summary>
    private static System.Collections.Generic.KeyValuePair<GameModel.TutorialType, bool> Read(System.Collections.Generic.KeyValuePair<GameModel.TutorialType, bool> value, ProtoBuf.ProtoReader source)
    {
        GameModel.TutorialType finalKey = value.Key;
        bool finalValue = value.Value;
        int field;
        while ((field = source.ReadFieldHeader()) > 0) switch (field)
            {
                case 1:
                    int rawKey = source.ReadInt32();
                    switch (rawKey)
                    {
                        case 0: finalKey = GameModel.TutorialType.None; break;
                        case 100: finalKey = GameModel.TutorialType.Swap; break;
                        case 200: finalKey = GameModel.TutorialType.PowerUp; break;
                        case 400: finalKey = GameModel.TutorialType.Hyperstar; break;
                        case 500: finalKey = GameModel.TutorialType.BoosterRemove; break;
                        case 600: finalKey = GameModel.TutorialType.BoosterShuffle; break;
                        case 700: finalKey = GameModel.TutorialType.BoosterMoves; break;
                        case 800: finalKey = GameModel.TutorialType.Shop; break;
                        case 900: finalKey = GameModel.TutorialType.Block; break;
                        case 1000: finalKey = GameModel.TutorialType.Collect; break;
                        case 1100: finalKey = GameModel.TutorialType.PreGameBoosters; break;
                        case 1200: finalKey = GameModel.TutorialType.Welcome; break;
                        default: source.ThrowEnumException(typeof(GameModel.TutorialType), rawKey); break;
                    }
                    break;
                case 2:
                    finalValue = source.ReadBoolean();
                    break;
                default:
                    source.SkipField();
                    break;
            }
        value = new global::System.Collections.Generic.KeyValuePair<GameModel.TutorialType, bool>(finalKey, finalValue);
        return value;
    }
    /// <summary>
    /// Used for the three counter dictionaries. The key is left out only when null, and the int is
    /// always written, even when 0.
    /// </summary>
    private static void Write(System.Collections.Generic.KeyValuePair<string, int> obj, ProtoBuf.ProtoWriter dest)
    {
        string key = obj.Key;
        if (key != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest); global::ProtoBuf.ProtoWriter.WriteString(key, dest);
        }
        int val = obj.Value;
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
        global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
    }
    /// <summary>
    /// The key and count come from fields 1 and 2 in either order, so a record with field 2 first
    /// gives the same pair as one with field 1 first.
    /// </summary>
    private static System.Collections.Generic.KeyValuePair<string, int> Read(System.Collections.Generic.KeyValuePair<string, int> value, ProtoBuf.ProtoReader source)
    {
        string finalKey = value.Key;
        int finalValue = value.Value;
        int field;
        while ((field = source.ReadFieldHeader()) > 0) switch (field)
            {
                case 1:
                    string readKey = source.ReadString();
                    if (readKey != null) finalKey = readKey;
                    break;
                case 2:
                    finalValue = source.ReadInt32();
                    break;
                default:
                    source.SkipField();
                    break;
            }
        value = new global::System.Collections.Generic.KeyValuePair<string, int>(finalKey, finalValue);
        return value;
    }
    /// <summary>
    /// A bare enum is written as field 1 holding the mapped code. For example, Blue is stored as
    /// 60.
    /// </summary>
    private static void Write(GameModel.CellType obj, ProtoBuf.ProtoWriter dest)
    {
        var variant = obj;
        // No default check comes before the switch, so every mapped value, zero included, produces
        // header 8 followed by its code.
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        switch (variant)
        {
            case GameModel.CellType.None:
                ProtoBuf.ProtoWriter.WriteInt32(0, dest);
                break;
            case GameModel.CellType.Red:
                ProtoBuf.ProtoWriter.WriteInt32(10, dest);
                break;
            case GameModel.CellType.Orange:
                ProtoBuf.ProtoWriter.WriteInt32(20, dest);
                break;
            case GameModel.CellType.Yellow:
                ProtoBuf.ProtoWriter.WriteInt32(30, dest);
                break;
            case GameModel.CellType.Green:
                ProtoBuf.ProtoWriter.WriteInt32(40, dest);
                break;
            case GameModel.CellType.Cyan:
                ProtoBuf.ProtoWriter.WriteInt32(50, dest);
                break;
            case GameModel.CellType.Blue:
                ProtoBuf.ProtoWriter.WriteInt32(60, dest);
                break;
            case GameModel.CellType.Purple:
                ProtoBuf.ProtoWriter.WriteInt32(70, dest);
                break;
            case GameModel.CellType.White:
                ProtoBuf.ProtoWriter.WriteInt32(80, dest);
                break;
            case GameModel.CellType.HoleWood:
                ProtoBuf.ProtoWriter.WriteInt32(1000, dest);
                break;
            case GameModel.CellType.HoleIron:
                ProtoBuf.ProtoWriter.WriteInt32(1010, dest);
                break;
            case GameModel.CellType.HoleStone:
                ProtoBuf.ProtoWriter.WriteInt32(1020, dest);
                break;
            default:
                ProtoBuf.ProtoWriter.ThrowEnumException(dest, variant);
                break;
        }
    }
    /// <summary>
    /// Reads one varint at the current position and maps it back to a member. It reads no field
    /// header, so the reader must already be positioned at the value. An unmapped number goes to
    /// ThrowEnumException.
    /// </summary>
    private static GameModel.CellType Read(GameModel.CellType obj, ProtoBuf.ProtoReader source)
    {
        GameModel.CellType result = default(GameModel.CellType);
        int raw = source.ReadInt32();
        switch (raw)
        {
            case 0:
                result = GameModel.CellType.None;
                break;
            case 10:
                result = GameModel.CellType.Red;
                break;
            case 20:
                result = GameModel.CellType.Orange;
                break;
            case 30:
                result = GameModel.CellType.Yellow;
                break;
            case 40:
                result = GameModel.CellType.Green;
                break;
            case 50:
                result = GameModel.CellType.Cyan;
                break;
            case 60:
                result = GameModel.CellType.Blue;
                break;
            case 70:
                result = GameModel.CellType.Purple;
                break;
            case 80:
                result = GameModel.CellType.White;
                break;
            case 1000:
                result = GameModel.CellType.HoleWood;
                break;
            case 1010:
                result = GameModel.CellType.HoleIron;
                break;
            case 1020:
                result = GameModel.CellType.HoleStone;
                break;
            default:
                source.ThrowEnumException(typeof(GameModel.CellType), raw);
                break;
        }
        return result;
    }
    /// <summary>
    /// A bare EffectType writes header 8 and then the code, so NineCells becomes the two bytes 8
    /// and 1.
    /// </summary>
    private static void Write(GameModel.EffectType obj, ProtoBuf.ProtoWriter dest)
    {
        var variant = obj;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        switch (variant)
        {
            case GameModel.EffectType.None:
                ProtoBuf.ProtoWriter.WriteInt32(0, dest);
                break;
            case GameModel.EffectType.NineCells:
                ProtoBuf.ProtoWriter.WriteInt32(1, dest);
                break;
            case GameModel.EffectType.Horizontal:
                ProtoBuf.ProtoWriter.WriteInt32(2, dest);
                break;
            case GameModel.EffectType.Random:
                ProtoBuf.ProtoWriter.WriteInt32(7, dest);
                break;
            case GameModel.EffectType.Vertical:
                ProtoBuf.ProtoWriter.WriteInt32(8, dest);
                break;
            case GameModel.EffectType.BothLines:
                ProtoBuf.ProtoWriter.WriteInt32(10, dest);
                break;
            case GameModel.EffectType.HyperColor:
                ProtoBuf.ProtoWriter.WriteInt32(100, dest);
                break;
            default:
                ProtoBuf.ProtoWriter.ThrowEnumException(dest, variant);
                break;
        }
    }
    /// <summary>
    /// Decodes a single varint in the same way. A code of 100 gives HyperColor, while 99 or 101
    /// throws.
    /// </summary>
    private static GameModel.EffectType Read(GameModel.EffectType obj, ProtoBuf.ProtoReader source)
    {
        GameModel.EffectType result = default(GameModel.EffectType);
        int raw = source.ReadInt32();
        switch (raw)
        {
            case 0:
                result = GameModel.EffectType.None;
                break;
            case 1:
                result = GameModel.EffectType.NineCells;
                break;
            case 2:
                result = GameModel.EffectType.Horizontal;
                break;
            case 7:
                result = GameModel.EffectType.Random;
                break;
            case 8:
                result = GameModel.EffectType.Vertical;
                break;
            case 10:
                result = GameModel.EffectType.BothLines;
                break;
            case 100:
                result = GameModel.EffectType.HyperColor;
                break;
            default:
                source.ThrowEnumException(typeof(GameModel.EffectType), raw);
                break;
        }
        return result;
    }
    /// <summary>
    /// A bare BoosterType uses the table of hundreds. Hypercolor is written as header 8 followed by
    /// 144 and 3, the two-byte varint of 400.
    /// </summary>
    private static void Write(GameModel.BoosterType obj, ProtoBuf.ProtoWriter dest)
    {
        var variant = obj;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        switch (variant)
        {
            case GameModel.BoosterType.None:
                ProtoBuf.ProtoWriter.WriteInt32(0, dest);
                break;
            case GameModel.BoosterType.Shuffle:
                ProtoBuf.ProtoWriter.WriteInt32(100, dest);
                break;
            case GameModel.BoosterType.Moves:
                ProtoBuf.ProtoWriter.WriteInt32(200, dest);
                break;
            case GameModel.BoosterType.RemoveItem:
                ProtoBuf.ProtoWriter.WriteInt32(300, dest);
                break;
            case GameModel.BoosterType.Hypercolor:
                ProtoBuf.ProtoWriter.WriteInt32(400, dest);
                break;
            case GameModel.BoosterType.Horizontal:
                ProtoBuf.ProtoWriter.WriteInt32(500, dest);
                break;
            case GameModel.BoosterType.Vertical:
                ProtoBuf.ProtoWriter.WriteInt32(600, dest);
                break;
            case GameModel.BoosterType.BothLines:
                ProtoBuf.ProtoWriter.WriteInt32(700, dest);
                break;
            default:
                ProtoBuf.ProtoWriter.ThrowEnumException(dest, variant);
                break;
        }
    }
    /// <summary>
    /// Any value that is not a multiple of 100 from 0 to 700 throws, for instance 250.
    /// </summary>
    private static GameModel.BoosterType Read(GameModel.BoosterType obj, ProtoBuf.ProtoReader source)
    {
        GameModel.BoosterType result = default(GameModel.BoosterType);
        int raw = source.ReadInt32();
        switch (raw)
        {
            case 0:
                result = GameModel.BoosterType.None;
                break;
            case 100:
                result = GameModel.BoosterType.Shuffle;
                break;
            case 200:
                result = GameModel.BoosterType.Moves;
                break;
            case 300:
                result = GameModel.BoosterType.RemoveItem;
                break;
            case 400:
                result = GameModel.BoosterType.Hypercolor;
                break;
            case 500:
                result = GameModel.BoosterType.Horizontal;
                break;
            case 600:
                result = GameModel.BoosterType.Vertical;
                break;
            case 700:
                result = GameModel.BoosterType.BothLines;
                break;
            default:
                source.ThrowEnumException(typeof(GameModel.BoosterType), raw);
                break;
        }
        return result;
    }
    /// <summary>
    /// A bare TutorialType uses the same table as the CompletedTutorials pairs, so a code change
    /// has to be made in all four tutorial switches at once.
    /// </summary>
    private static void Write(GameModel.TutorialType obj, ProtoBuf.ProtoWriter dest)
    {
        var variant = obj;
        ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
        switch (variant)
        {
            case GameModel.TutorialType.None:
                ProtoBuf.ProtoWriter.WriteInt32(0, dest);
                break;
            case GameModel.TutorialType.Swap:
                ProtoBuf.ProtoWriter.WriteInt32(100, dest);
                break;
            case GameModel.TutorialType.PowerUp:
                ProtoBuf.ProtoWriter.WriteInt32(200, dest);
                break;
            case GameModel.TutorialType.Hyperstar:
                ProtoBuf.ProtoWriter.WriteInt32(400, dest);
                break;
            case GameModel.TutorialType.BoosterRemove:
                ProtoBuf.ProtoWriter.WriteInt32(500, dest);
                break;
            case GameModel.TutorialType.BoosterShuffle:
                ProtoBuf.ProtoWriter.WriteInt32(600, dest);
                break;
            case GameModel.TutorialType.BoosterMoves:
                ProtoBuf.ProtoWriter.WriteInt32(700, dest);
                break;
            case GameModel.TutorialType.Shop:
                ProtoBuf.ProtoWriter.WriteInt32(800, dest);
                break;
            case GameModel.TutorialType.Block:
                ProtoBuf.ProtoWriter.WriteInt32(900, dest);
                break;
            case GameModel.TutorialType.Collect:
                ProtoBuf.ProtoWriter.WriteInt32(1000, dest);
                break;
            case GameModel.TutorialType.PreGameBoosters:
                ProtoBuf.ProtoWriter.WriteInt32(1100, dest);
                break;
            case GameModel.TutorialType.Welcome:
                ProtoBuf.ProtoWriter.WriteInt32(1200, dest);
                break;
            default:
                ProtoBuf.ProtoWriter.ThrowEnumException(dest, variant);
                break;
        }
    }
    /// <summary>
    /// Welcome has the highest code, 1200, which arrives as the two varint bytes 176 and 9 before
    /// it is mapped back.
    /// </summary>
    private static GameModel.TutorialType Read(GameModel.TutorialType obj, ProtoBuf.ProtoReader source)
    {
        GameModel.TutorialType result = default(GameModel.TutorialType);
        int raw = source.ReadInt32();
        switch (raw)
        {
            case 0:
                result = GameModel.TutorialType.None;
                break;
            case 100:
                result = GameModel.TutorialType.Swap;
                break;
            case 200:
                result = GameModel.TutorialType.PowerUp;
                break;
            case 400:
                result = GameModel.TutorialType.Hyperstar;
                break;
            case 500:
                result = GameModel.TutorialType.BoosterRemove;
                break;
            case 600:
                result = GameModel.TutorialType.BoosterShuffle;
                break;
            case 700:
                result = GameModel.TutorialType.BoosterMoves;
                break;
            case 800:
                result = GameModel.TutorialType.Shop;
                break;
            case 900:
                result = GameModel.TutorialType.Block;
                break;
            case 1000:
                result = GameModel.TutorialType.Collect;
                break;
            case 1100:
                result = GameModel.TutorialType.PreGameBoosters;
                break;
            case 1200:
                result = GameModel.TutorialType.Welcome;
                break;
            default:
                source.ThrowEnumException(typeof(GameModel.TutorialType), raw);
                break;
        }
        return result;
    }
}

#pragma warning restore 1591
