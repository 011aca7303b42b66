/*
 * Saves and loads each piece of game state (audio settings, player, enemies, graphics, equipment,
 * inventory and chests) as its own BinaryFormatter file in Application.persistentDataPath. Each
 * file is named by one of the constants plus END_PATH. Every pair of methods follows one pattern:
 * the save method creates or overwrites the file and writes the object whole, and the load method
 * reads it back only if the file exists, through a formatter whose SaveBinder limits which types
 * may be built. When a file is missing, loaders return a new default object and log it, except
 * graphics, which returns null. Nothing is cached between calls, and each call opens and closes
 * its own stream.
 */
using Assets.BinarySerializer.ModelsSave;
using Assets.Characters.Player;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public static class BinarySerializer
{
    /// <summary>
    /// Added to every stem below, so each file name is a constant followed by this extension, as in
    /// PLAYER_SERIALIZED + END_PATH.
    /// </summary>
    public const string END_PATH = ".dll2";
    /// <summary>
    /// Each constant is the file-name stem for one save. Changing one leaves earlier files under
    /// the old name unread, because loaders look only at the current name and fall back to
    /// defaults.
    /// </summary>
    public const string SETTING_SERIALIZED = "09B475A0D26C4516F41904BC66BC9EC9";
    public const string PLAYER_SERIALIZED = "C199DEFEE8944EA88CFA66F876D5C7CF";
    public const string ENEMY_SERIALIZED = "9fb32941ee9242cd8f8b0637184263fa";
    public const string GRAPHICS_SERIALIZED = "9eb32941ee9242cd8f8b0637184263fa";
    public const string PLAYER_EQUIPMENT_SERIALIZED = "785475A0D26C4516F41904BC66BC9EC9";
    public const string INVENTORY_SERIALIZED = "f379fac6e3c04300835584a1d0367513";
    public const string CHEST_LIST_SERIALIZED = "195d16643a524f2cb801d355a0aa45ff";

    /// <summary>
    /// Stems of the six game-state files. SETTING_SERIALIZED is not in this list.
    /// </summary>
    public static List<string> serializedList = new List<string> { PLAYER_SERIALIZED, ENEMY_SERIALIZED, 
                                                                   GRAPHICS_SERIALIZED, PLAYER_EQUIPMENT_SERIALIZED,
                                                                   INVENTORY_SERIALIZED, CHEST_LIST_SERIALIZED};

    // Типы, которые читаются из файлов сохранений: модели сохранений и то, из чего они состоят
    private static readonly HashSet<Type> saveTypes = new HashSet<Type> { typeof(GameData), typeof(DataPlayerSerializer),
        typeof(PlayerSkills.SkillType), typeof(DataEnemySerialized), typeof(DataEnemySerialized.DataEnemy), typeof(DataGraphicsSerializer),
        typeof(DataPlayerEquipmentSerialized), typeof(DataInventorySerialized), typeof(DataItemInfoSerialized),
        typeof(DataChestSerialized), typeof(DataListSerialized), typeof(string), typeof(List<>), typeof(Nullable<>),
        typeof(ValueTuple<,>), typeof(ValueTuple<,,>) };

    /// <summary>
    /// Refuses every type outside saveTypes (and primitives), so a replaced save file can't make
    /// the formatter build anything else.
    /// </summary>
    private class SaveBinder : SerializationBinder
    {
        /// <summary>
        /// The formatter calls this for each type named in the stream. Returning a type lets
        /// reading go on, while throwing stops the whole Deserialize call, and no loader here
        /// catches it.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Type.GetType returns null for a name it cannot resolve, and the next check turns
            // that into the same refusal as a disallowed type.
            Type type = Type.GetType($"{typeName}, {assemblyName}");
            if (type == null || !IsSaveType(type))
                throw new SerializationException($"Тип {typeName} не читается из сохранения");
            return type;
        }

        /// <summary>
        /// Checks a type recursively, so it is accepted only when every part of it is.
        /// </summary>
        private static bool IsSaveType(Type type)
        {
            // An array is judged by its element type: int[] passes as a primitive, and DataEnemy[]
            // passes because DataEnemy is listed.
            if (type.IsArray)
                return IsSaveType(type.GetElementType());
            // Generic types are listed by their open definition, so both the definition and each
            // argument must pass. For example, List<(int, int)> gives List<> (listed) with the
            // argument ValueTuple<int, int>, which gives ValueTuple<,> (listed) with two int
            // arguments, both primitive, so it is accepted; Dictionary<string, int> fails because
            // Dictionary<,> is not listed.
            if (type.IsGenericType)
                return saveTypes.Contains(type.GetGenericTypeDefinition()) && type.GetGenericArguments().All(IsSaveType);
            // Primitives such as int, float and bool pass without being listed, but string is not
            // a primitive, which is why it appears in saveTypes.
            return type.IsPrimitive || saveTypes.Contains(type);
        }
    }

    #region Settings

    // Сохраняет данные настроек
    public static void Serialize(GameData data)
    {
        // Сериализация данных
        using (FileStream stream = new FileStream(Path.Combine(Application.persistentDataPath, SETTING_SERIALIZED + END_PATH), FileMode.Create))
        {
            // FileMode.Create on the stream above truncates any existing file, so the settings are
            // always written whole. Writing uses a plain formatter, because the binder only
            // matters when reading.
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Serialize(stream, data);
        }
    }

    // Загружает данные настроек
    public static GameData Deserialize()
    {
        // Built from the same stem and extension as Serialize and Restore, so all three methods
        // touch one file.
        string filePath = Path.Combine(Application.persistentDataPath, SETTING_SERIALIZED + END_PATH);

        // Если файл существует, то идёт Deserialize, иначе переходит в else: возвращает данные по умолчанию без Serialize
        if (File.Exists(filePath))
        {
            using (FileStream stream = new FileStream(filePath, FileMode.Open))
            {
                // Every loader sets SaveBinder, so a file that names any type outside saveTypes
                // throws SerializationException here instead of returning.
                BinaryFormatter binaryFormatter = new BinaryFormatter { Binder = new SaveBinder() };
                // The cast throws InvalidCastException if the file holds another allowed save
                // type, for example player data copied over the settings file.
                return (GameData)binaryFormatter.Deserialize(stream);
            }
        } else
        {
            // A new GameData carries its property defaults (volume 0.15, pitch 1, stereo and blend
            // 0). The file is not created until Serialize or Restore runs.
            GameData data = new GameData();
            Debug.Log("Нет файла DeserializeSettings");
            return data;
        }
    }

    // Вернуть данные настроек по умолчанию
    public static GameData Restore()
    {
        // Overwrites the settings file with defaults and returns that same object, so the caller's
        // UI and the stored file hold equal values.
        using (FileStream stream = new FileStream(Path.Combine(Application.persistentDataPath, SETTING_SERIALIZED + END_PATH), FileMode.Create))
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();

            GameData gameData = new GameData();
            // These values match GameData's property initializers, so the restored file holds the
            // same defaults that Deserialize returns when no file exists.
            gameData.MusicVolume = 0.15f;
            gameData.MusicPitch = 1;
            gameData.MusicStereo = 0;
            gameData.MusicBlend = 0;

            // Written before returning. If serialization throws, the using block still closes the
            // stream and nothing is returned.
            binaryFormatter.Serialize(stream, gameData);

            return gameData;
        }
    }
    #endregion


    #region Player

    // Сохраняет данные игрока 
    public static void SerializePlayer(DataPlayerSerializer data)
    {
        // Сериализация данных
        using (FileStream stream = new FileStream(Path.Combine(Application.persistentDataPath, PLAYER_SERIALIZED + END_PATH), FileMode.Create))
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Serialize(stream, data);
        }
    }

    // Загружает данные игрока 
    public static DataPlayerSerializer DeserializePlayer()
    {
        string filePath = Path.Combine(Application.persistentDataPath, PLAYER_SERIALIZED + END_PATH);

        // Если файл существует, то идёт Deserialize, иначе переходит в else: возвращает данные по умолчанию без Serialize
        if (File.Exists(filePath))
        {
            using (FileStream stream = new FileStream(filePath, FileMode.Open))
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter { Binder = new SaveBinder() };
                return (DataPlayerSerializer)binaryFormatter.Deserialize(stream);
            }
        }
        else
        {
            // A missing file gives a fresh DataPlayerSerializer and a log line, and nothing is
            // written to disk.
            DataPlayerSerializer data = new DataPlayerSerializer();
            Debug.Log("Нет файла DeserializePlayer");
            return data;
        }
    }
    #endregion
    #region Enemy

    // Сохраняет данные врагов 
    public static void SerializeEnemy(DataEnemySerialized data)
    {
        // Сериализация данных
        using (FileStream stream = new FileStream(Path.Combine(Application.persistentDataPath, ENEMY_SERIALIZED + END_PATH), FileMode.Create))
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Serialize(stream, data);
        }
    }

    // Загружает данные врагов 
    public static DataEnemySerialized DeserializeEnemy()
    {
        string filePath = Path.Combine(Application.persistentDataPath, ENEMY_SERIALIZED + END_PATH);

        // Если файл существует, то идёт Deserialize, иначе переходит в else: возвращает данные по умолчанию без Serialize
        if (File.Exists(filePath))
        {
            using (FileStream stream = new FileStream(filePath, FileMode.Open))
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter { Binder = new SaveBinder() };
                // The binder also admits the nested DataEnemy, List<DataEnemy> and each enemy's
                // List<(int, int)> through the generic rules in IsSaveType.
                return (DataEnemySerialized)binaryFormatter.Deserialize(stream);
            }
        }
        else
        {
            DataEnemySerialized data = new DataEnemySerialized();
            Debug.Log("Нет файла DeserializeEnemy");
            return data;
        }
    }
    #endregion

    #region Graphics

    // Сохраняет данные настроек графики
    public static void SerializeGraphics(DataGraphicsSerializer data)
    {
        // Сериализация данных
        using (FileStream stream = new FileStream(Path.Combine(Application.persistentDataPath, GRAPHICS_SERIALIZED + END_PATH), FileMode.Create))
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Serialize(stream, data);
        }
    }

    // Загружает данные настроек графики
    public static DataGraphicsSerializer DeserializeGraphics()
    {
        string filePath = Path.Combine(Application.persistentDataPath, GRAPHICS_SERIALIZED + END_PATH);

        // Если файл существует, то идёт Deserialize, иначе переходит в else: возвращает null
        if (File.Exists(filePath))
        {
            using (FileStream stream = new FileStream(filePath, FileMode.Open))
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter { Binder = new SaveBinder() };
                return (DataGraphicsSerializer)binaryFormatter.Deserialize(stream);
            }
        }
        else
        {
            // Unlike the other loaders, a missing graphics file yields null, so callers must check
            // for null before reading any field.
            return null;
        }
    }
    #endregion

    #region Player Equipment

    // Сохраняет данные экипировки игрока
    public static void SerializePlayerEquipment(DataPlayerEquipmentSerialized data)
    {
        // Сериализация данных
        using (FileStream stream = new FileStream(Path.Combine(Application.persistentDataPath, PLAYER_EQUIPMENT_SERIALIZED + END_PATH), FileMode.Create))
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Serialize(stream, data);
        }
    }

    // Загружает данные экипировки игрока
    public static DataPlayerEquipmentSerialized DeserializePlayerEquipment()
    {
        string filePath = Path.Combine(Application.persistentDataPath, PLAYER_EQUIPMENT_SERIALIZED + END_PATH);

        // Если файл существует, то идёт Deserialize, иначе переходит в else: возвращает данные по умолчанию без Serialize
        if (File.Exists(filePath))
        {
            using (FileStream stream = new FileStream(filePath, FileMode.Open))
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter { Binder = new SaveBinder() };
                return (DataPlayerEquipmentSerialized)binaryFormatter.Deserialize(stream);
            }
        }
        else
        {
            DataPlayerEquipmentSerialized data = new DataPlayerEquipmentSerialized();
            Debug.Log("Нет файла DeserializePlayerEquipment");
            return data;
        }
    }
    #endregion

    #region Inventory Player

    // Сохраняет данные инвентаря игрока
    public static void SerializePlayerInventory(DataInventorySerialized data)
    {
        // Сериализация данных
        using (FileStream stream = new FileStream(Path.Combine(Application.persistentDataPath, INVENTORY_SERIALIZED + END_PATH), FileMode.Create))
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            // Each save replaces the previous inventory file outright, with no merging of earlier
            // contents.
            binaryFormatter.Serialize(stream, data);
        }
    }

    // Загружает данные инвентаря игрока
    public static DataInventorySerialized DeserializePlayerInventory()
    {
        string filePath = Path.Combine(Application.persistentDataPath, INVENTORY_SERIALIZED + END_PATH);

        // Если файл существует, то идёт Deserialize, иначе переходит в else: возвращает данные по умолчанию без Serialize
        if (File.Exists(filePath))
        {
            using (FileStream stream = new FileStream(filePath, FileMode.Open))
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter { Binder = new SaveBinder() };
                return (DataInventorySerialized)binaryFormatter.Deserialize(stream);
            }
        }
        else
        {
            DataInventorySerialized data = new DataInventorySerialized();
            Debug.Log("Нет файла DeserializePlayerInventory");
            return data;
        }
    }
    #endregion

    #region Chest List

    // Сохраняет данные сундуков
    public static void SerializeChestList(DataChestSerialized data)
    {
        // Сериализация данных
        using (FileStream stream = new FileStream(Path.Combine(Application.persistentDataPath, CHEST_LIST_SERIALIZED + END_PATH), FileMode.Create))
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Serialize(stream, data);
        }
    }

    // Загружает данные сундуков
    public static DataChestSerialized DeserializeChestList()
    {
        string filePath = Path.Combine(Application.persistentDataPath, CHEST_LIST_SERIALIZED + END_PATH);

        // Если файл существует, то идёт Deserialize, иначе переходит в else: возвращает данные по умолчанию без Serialize
        if (File.Exists(filePath))
        {
            using (FileStream stream = new FileStream(filePath, FileMode.Open))
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter { Binder = new SaveBinder() };
                return (DataChestSerialized)binaryFormatter.Deserialize(stream);
            }
        }
        else
        {
            // A new DataChestSerialized is returned when no chest file exists, for example before
            // SerializeChestList has ever run.
            DataChestSerialized data = new DataChestSerialized();
            Debug.Log("Нет файла DeserializeChestList");
            return data;
        }
    }
    #endregion
}
