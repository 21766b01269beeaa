/*
 * Converts table rows between their CSV form and the binary that the table managers load.
 * CSVToList finds a row class's [CSVData] members by reflection, builds one object per non-empty
 * row and fills each member from its column through the named Translator and then convert.
 * CSVToBinary opens the file through CSVManager, calls CSVToList and serializes the list with
 * protobuf-net, in Base64 when DefaultCryption asks for it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

namespace Dorvimex.Core.Libraries.CSV
{
    /// <summary>
    /// Turns a table's CSV file into the rows of its class, and those rows into the binary
    /// (a protobuf list) that DataWithIDManager reads. Each [CSVData] member takes the cell of
    /// its column, passed through its Translator method.
    /// </summary>
    public static class CSVConverter
    {
        public enum CryptOption
        {
            No,
            Base64,
        }

        /// <summary>
        /// Both this writer and DataWithIDManager.Init read this setting, so changing it means
        /// rebuilding every binary table. With No, the protobuf bytes are written as they are.
        /// </summary>
        public static readonly CryptOption DefaultCryption = CryptOption.No;

        /// <summary>
        /// One row object per data row of the file; rows whose cells are all empty are skipped.
        /// </summary>
        public static IList CSVToList(Type entityType, CSVFile file)
        {
            // A List of the exact row type, so it serializes as the List<TEntity> the manager
            // reads back.
            IList result = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(entityType));
            List<KeyValuePair<MemberInfo, CSVDataAttribute>> members = new List<KeyValuePair<MemberInfo, CSVDataAttribute>>();
            foreach (MemberInfo member in entityType.GetMembers(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                // Only fields and properties are kept, the attribute's allowed targets.
                if (member.MemberType != MemberTypes.Field && member.MemberType != MemberTypes.Property)
                    continue;
                CSVDataAttribute attr = (CSVDataAttribute)Attribute.GetCustomAttribute(member, typeof(CSVDataAttribute));
                if (attr != null)
                    members.Add(new KeyValuePair<MemberInfo, CSVDataAttribute>(member, attr));
            }

            for (int row = 0; row < file.Rows; row++)
            {
                string[] cells = file.GetRow(row);
                // A row whose cells are all null or empty produces no object.
                if (cells == null || Array.TrueForAll(cells, c => string.IsNullOrEmpty(c)))
                    continue;

                object entity = Activator.CreateInstance(entityType);
                foreach (KeyValuePair<MemberInfo, CSVDataAttribute> pair in members)
                {
                    string cell = file.GetGrid(row, pair.Value.name);
                    object value = cell;
                    if (!string.IsNullOrEmpty(pair.Value.Translator))
                    {
                        // Looked up by name and signature: (string, Type) when EnumType is set,
                        // otherwise (string). A method with that name but another signature is not
                        // found and raises MissingMethodException.
                        MethodInfo translator = entityType.GetMethod(pair.Value.Translator, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.FlattenHierarchy,
                            null, pair.Value.EnumType != null ? new Type[] { typeof(string), typeof(Type) } : new Type[] { typeof(string) }, null);
                        if (translator == null)
                            throw new MissingMethodException(entityType.Name, pair.Value.Translator);
                        // Called as an instance method on the new row, and its return value
                        // replaces the cell text.
                        value = pair.Value.EnumType != null
                            ? translator.Invoke(entity, new object[] { cell, pair.Value.EnumType })
                            : translator.Invoke(entity, new object[] { cell });
                    }

                    if (pair.Key is PropertyInfo)
                    {
                        PropertyInfo property = (PropertyInfo)pair.Key;
                        // convert adapts the value to the member's declared type before it is set.
                        property.SetValue(entity, convert(value, property.PropertyType), null);
                    }
                    else
                    {
                        FieldInfo field = (FieldInfo)pair.Key;
                        field.SetValue(entity, convert(value, field.FieldType));
                    }
                }
                result.Add(entity);
            }
            return result;
        }

        private static object convert(object value, Type target)
        {
            // A null value, or one already of the target type, is stored unchanged, as with the
            // ItemDBEntity returned by StringToItem.
            if (value == null || target.IsInstanceOfType(value))
                return value;
            // Enum.ToObject expects the enum's underlying numeric value.
            if (target.IsEnum)
                return Enum.ToObject(target, value);
            // Uses the invariant culture, so a cell "1.5" for a float member becomes 1.5f whatever
            // the machine's locale.
            return Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads csvFile (through CSVManager, so relative to its FolderPrefix) and writes the rows
        /// to targetFileName as the binary that the table's manager loads.
        /// </summary>
        public static void CSVToBinary(Type entityType, string csvFile, string targetFileName)
        {
            CSVFile file = CSVManager.Instance.OpenFile(csvFile);
            if (file == null)
                throw new FileNotFoundException(csvFile);
            IList rows = CSVToList(entityType, file);

            using (FileStream stream = new FileStream(targetFileName, FileMode.Create, FileAccess.Write))
            {
                Stream cryptoStream = stream;
                switch (DefaultCryption)
                {
                    case CryptOption.Base64:
                        cryptoStream = new CryptoStream(stream, new ToBase64Transform(), CryptoStreamMode.Write);
                        break;
                    case CryptOption.No:
                        break;
                }
                // One call for the whole list, matching the single Deserialize<List<TEntity>> in
                // DataWithIDManager.Init.
                ProtoBuf.Meta.RuntimeTypeModel.Default.Serialize(cryptoStream, rows);
                cryptoStream.Flush();
                // Closing the CryptoStream writes Base64's final block before the file is
                // disposed. The plain stream is left to the using block.
                if (cryptoStream != stream)
                    cryptoStream.Close();
            }
        }
    }
}
