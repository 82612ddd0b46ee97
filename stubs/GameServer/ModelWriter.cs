// Stand-in for the game server: writes sync blocks for the client's own models from JSON state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer {

    /// <summary>
    /// Turns a JSON object into the fields of one of the client's SyncModel classes. Field names are
    /// the model's own key constants (e.g. "PROP_GOLD" on GameModel) or plain numbers. The wire type
    /// of each field is taken from the model itself: a new instance is made and its registered layout
    /// read, so a primitive gets the width its slot has (1, 4 or 8 bytes), a string slot a string, and
    /// an object slot the shape its SyncObject reads (nested model, array, map, map of models).
    /// </summary>
    public static class ModelWriter {
        // MsgDecode keeps at most this many primitive bytes per message.
        public const int MaxPrimitiveBytes = MsgDecode.MAX_PRIMIVES_COUNT * 4;

        public const int SyncKey = SyncModel.PROP_SYNC_KEY;
        const int MapId = 123;      // SyncMapModel.PROP_HEADER_ID
        const int MapState = 124;   // SyncMapModel.PROP_HEADER_SYNC_STATE

        class Layout {
            public Type Type;
            public Dictionary<string, int> Names = new Dictionary<string, int>();
            public Dictionary<int, int> Widths = new Dictionary<int, int>();
            public Dictionary<int, int> Indices;
            public SyncObject[] Objects;
            public bool HasStrings;
            public int? IdKey;
        }

        static readonly Dictionary<Type, Layout> layouts = new Dictionary<Type, Layout>();
        static readonly BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        static Layout LayoutOf(Type type) {
            lock (layouts) {
                Layout layout;
                if (layouts.TryGetValue(type, out layout)) return layout;
                var model = (SyncModel)Activator.CreateInstance(type);
                layout = new Layout { Type = type };
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType) {
                    foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)) {
                        if (f.IsLiteral && f.FieldType == typeof(int) && !layout.Names.ContainsKey(f.Name)) {
                            layout.Names[f.Name] = (int)f.GetRawConstantValue();
                        }
                    }
                }
                var offsets = (Dictionary<int, int>)typeof(SyncModel).GetField("m_mapOffsets", Private).GetValue(model);
                int size = ((byte[])typeof(SyncModel).GetField("m_flatbuffer", Private).GetValue(model)).Length;
                var sorted = offsets.OrderBy(p => p.Value).ToList();
                for (int i = 0; i < sorted.Count; i++) {
                    int end = i + 1 < sorted.Count ? sorted[i + 1].Value : size;
                    int gap = end - sorted[i].Value;
                    // The widest value that fits the slot: the client reads its slots little-endian,
                    // so a narrower getter still reads the right value.
                    layout.Widths[sorted[i].Key] = gap >= 8 ? 8 : gap >= 4 ? 4 : 1;
                }
                layout.Indices = (Dictionary<int, int>)typeof(SyncModel).GetField("m_mapIndices", Private).GetValue(model);
                layout.Objects = (SyncObject[])typeof(SyncModel).GetField("m_propertyObjects", Private).GetValue(model);
                layout.HasStrings = typeof(SyncModel).GetField("m_propertyStrings", Private).GetValue(model) != null;
                foreach (string idName in new[] { "PROP_ID", "_ID" }) {
                    int key;
                    if (layout.Names.TryGetValue(idName, out key) && layout.Widths.ContainsKey(key)) {
                        layout.IdKey = key;
                        break;
                    }
                }
                layouts[type] = layout;
                return layout;
            }
        }

        /// <summary>
        /// The sync blocks for a ClientModel: one block per top-level property, its key in header
        /// 125. A block whose primitives would not fit MsgDecode's buffer is split in several.
        /// </summary>
        public static List<Body> SyncBlocks(JsonObject role) {
            var blocks = new List<Body>();
            var root = LayoutOf(typeof(ClientModel));
            foreach (var pair in role) {
                int key = KeyOf(root, pair.Key);
                var child = root.Objects[root.Indices[key]];
                blocks.AddRange(Blocks(key, child.GetType(), (JsonObject)pair.Value));
            }
            return blocks;
        }

        /// <summary>Sync blocks for one top-level property of ClientModel (e.g. PROP_GAME).</summary>
        public static List<Body> SyncBlocks(string property, JsonObject value) {
            var root = LayoutOf(typeof(ClientModel));
            int key = KeyOf(root, property);
            return Blocks(key, root.Objects[root.Indices[key]].GetType(), value);
        }

        static List<Body> Blocks(int syncKey, Type type, JsonObject json) {
            var layout = LayoutOf(type);
            var blocks = new List<Body>();
            Body body = null;
            int used = 0;
            foreach (var pair in json) {
                if (pair.Value == null) continue;
                int key = KeyOf(layout, pair.Key);
                int width;
                layout.Widths.TryGetValue(key, out width);
                if (body == null || used + width > MaxPrimitiveBytes) {
                    body = new Body().Int(SyncKey, syncKey);
                    used = 4;
                    blocks.Add(body);
                }
                used += width;
                WriteField(body, layout, key, pair.Value);
            }
            return blocks;
        }

        /// <summary>The fields of one model of the given type.</summary>
        public static Body Encode(Type type, JsonObject json) {
            var body = new Body();
            var layout = LayoutOf(type);
            foreach (var pair in json) {
                if (pair.Value == null) continue;
                WriteField(body, layout, KeyOf(layout, pair.Key), pair.Value);
            }
            return body;
        }

        static int KeyOf(Layout layout, string name) {
            int key;
            if (int.TryParse(name, out key)) return key;
            if (layout.Names.TryGetValue(name, out key)) return key;
            throw new ArgumentException(layout.Type.Name + " has no key " + name);
        }

        static void WriteField(Body body, Layout layout, int key, JsonNode value) {
            int width;
            if (layout.Widths.TryGetValue(key, out width)) {
                WritePrimitive(body, key, width, value);
                return;
            }
            int index;
            if (!layout.Indices.TryGetValue(key, out index)) {
                throw new ArgumentException(layout.Type.Name + " does not sync key " + key);
            }
            if (value.GetValueKind() == JsonValueKind.String) {
                body.Str(key, value.GetValue<string>());
                return;
            }
            if (layout.Objects == null || index >= layout.Objects.Length || layout.Objects[index] == null) {
                throw new ArgumentException(layout.Type.Name + " key " + key + " is no object slot");
            }
            WriteObject(body, key, layout.Objects[index].GetType(), value);
        }

        static void WritePrimitive(Body body, int key, int width, JsonNode node) {
            var kind = node.GetValueKind();
            if (kind == JsonValueKind.True || kind == JsonValueKind.False) {
                bool flag = kind == JsonValueKind.True;
                if (width == 1) body.Byte(key, flag ? (byte)1 : (byte)0);
                else if (width == 4) body.Int(key, flag ? 1 : 0);
                else body.Long(key, flag ? 1 : 0);
                return;
            }
            double d = kind == JsonValueKind.String ? Now(node.GetValue<string>()) : Dbl(node);
            bool whole = Math.Floor(d) == d;
            if (width == 1) {
                body.Byte(key, (byte)d);
            } else if (width == 4) {
                if (whole) body.Int(key, (int)d);
                else body.Float(key, (float)d);
            } else {
                if (whole) body.Long(key, Lng(node));
                else body.Double(key, d);
            }
        }

        static Type GenericBase(Type type, Type generic) {
            for (Type t = type; t != null; t = t.BaseType) {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == generic) return t;
            }
            return null;
        }

        static void WriteObject(Body body, int key, Type type, JsonNode value) {
            Type g;
            if ((g = GenericBase(type, typeof(SyncArrayPrimive<>))) != null) {
                Type e = g.GetGenericArguments()[0];
                var array = value.AsArray();
                if (e == typeof(int)) body.Ints(key, array.Select(x => (int)Lng(x)).ToArray());
                else if (e == typeof(long)) body.Longs(key, array.Select(x => Lng(x)).ToArray());
                else if (e == typeof(string)) body.Strs(key, array.Select(x => x.GetValue<string>()).ToArray());
                else if (e == typeof(float)) body.Floats(key, array.Select(x => (float)Dbl(x)).ToArray());
                else throw new ArgumentException("no wire form for an array of " + e.Name);
            } else if ((g = GenericBase(type, typeof(SyncMapPrimitive<>))) != null) {
                Type e = g.GetGenericArguments()[0];
                var map = value.AsObject();
                if (e == typeof(int)) body.MapInt(key, map.ToDictionary(p => MapKey(p.Key), p => (int)Lng(p.Value)));
                else if (e == typeof(int[])) body.MapInts(key, IntArrays(map));
                else if (e == typeof(long[])) body.MapLongs(key, LongArrays(map));
                else throw new ArgumentException("no wire form for a map of " + e.Name);
            } else if ((g = GenericBase(type, typeof(SyncMapSyncObject<>))) != null) {
                Type e = g.GetGenericArguments()[0];
                var map = value.AsObject();
                // A map of SyncMapInt values (CombatTurnPack) takes its pairs flat: [key, value, key, value, ...].
                if (GenericBase(e, typeof(SyncArrayPrimive<>))?.GetGenericArguments()[0] == typeof(long)) body.MapLongs(key, LongArrays(map));
                else body.MapInts(key, IntArrays(map));
            } else if (type == typeof(SyncMapInt)) {
                var list = new List<int>();
                foreach (var p in value.AsObject()) {
                    list.Add(MapKey(p.Key));
                    list.Add((int)Lng(p.Value));
                }
                body.Ints(key, list.ToArray());
            } else if ((g = GenericBase(type, typeof(SyncMapModel<>))) != null) {
                Type e = g.GetGenericArguments()[0];
                var entries = new List<Body>();
                foreach (var p in value.AsObject()) {
                    // A null entry is one the server took away: state REMOVE (2).
                    if (p.Value == null) {
                        entries.Add(new Body().Int(MapId, MapKey(p.Key)).Int(MapState, 2));
                        continue;
                    }
                    entries.Add(MapEntry(e, MapKey(p.Key), (JsonObject)p.Value));
                }
                body.Children(key, entries);
            } else if ((g = GenericBase(type, typeof(SyncListInstance<>)) ?? GenericBase(type, typeof(SyncArrayObject<>))) != null) {
                Type e = g.GetGenericArguments()[0];
                body.Children(key, value.AsArray().Select(x => Encode(e, (JsonObject)x)).ToList());
            } else if (typeof(SyncModel).IsAssignableFrom(type)) {
                body.Child(key, Encode(type, (JsonObject)value));
            } else {
                throw new ArgumentException("no wire form for " + type.Name);
            }
        }

        /// <summary>
        /// One entry of a SyncMapModel: its map id (header 123), state ADD (124) and fields; a model
        /// with an id property (PROP_ID or _ID) gets the map id there too unless the entry sets it.
        /// </summary>
        public static Body MapEntry(Type type, int id, JsonObject json) {
            var layout = LayoutOf(type);
            var body = Encode(type, json);
            body.Int(MapId, id).Int(MapState, 0);
            if (layout.IdKey.HasValue && !json.Select(p => KeyOf(layout, p.Key)).Contains(layout.IdKey.Value)) {
                WritePrimitive(body, layout.IdKey.Value, layout.Widths[layout.IdKey.Value], JsonValue.Create((long)id));
            }
            return body;
        }

        /// <summary>
        /// A map key: a number, or a constant of the game's code named "Class.NAME"
        /// (e.g. "ActivityModel.QUEST_GAME").
        /// </summary>
        public static int MapKey(string name) {
            int key;
            if (int.TryParse(name, out key)) return key;
            int dot = name.LastIndexOf('.');
            Type type = typeof(ClientModel).Assembly.GetType(name.Substring(0, dot));
            var field = type == null ? null : type.GetField(name.Substring(dot + 1), BindingFlags.Public | BindingFlags.Static);
            if (field == null) throw new ArgumentException("no constant " + name);
            return Convert.ToInt32(field.GetValue(null));
        }

        /// <summary>
        /// A time relative to now in unix seconds: "$now", "$now+3600", "$now-60"; or a birth year: "$age25".
        /// </summary>
        public static long Now(string text) {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // A hero's birth year for an age in game years (DataHelper.findCurYear): "$age25".
            if (text.StartsWith("$age")) return DataHelper.findCurYear(now) - long.Parse(text.Substring(4), CultureInfo.InvariantCulture);
            if (!text.StartsWith("$now")) throw new ArgumentException("not a number: " + text);
            return text.Length == 4 ? now : now + long.Parse(text.Substring(4).TrimStart('+'), CultureInfo.InvariantCulture);
        }

        static long Lng(JsonNode node) {
            if (node.GetValueKind() == JsonValueKind.String) return Now(node.GetValue<string>());
            long value;
            if (long.TryParse(node.ToJsonString(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value)) return value;
            return (long)Dbl(node);
        }

        static double Dbl(JsonNode node) {
            return double.Parse(node.ToJsonString(), CultureInfo.InvariantCulture);
        }

        static Dictionary<int, int[]> IntArrays(JsonObject map) {
            return map.ToDictionary(p => MapKey(p.Key), p => p.Value.AsArray().Select(x => (int)Lng(x)).ToArray());
        }

        static Dictionary<int, long[]> LongArrays(JsonObject map) {
            return map.ToDictionary(p => MapKey(p.Key), p => p.Value.AsArray().Select(x => Lng(x)).ToArray());
        }
    }
}
