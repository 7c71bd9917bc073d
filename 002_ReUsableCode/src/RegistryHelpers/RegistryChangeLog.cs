/*
 * Holds one logged registry value change with its comments and date and time stamp strings, and
 * saves or loads lists of such entries with BinaryFormatter. SerializeRegChanges replaces the
 * archive file with the whole ArrayList. DeSerializeKeyCount reads the list back, returning an
 * empty list for an empty or newly created file. Its binder rejects any type outside a fixed list,
 * so only logs, value nodes, their enums and basic data types are rebuilt.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.IO;
using System.Collections;

namespace ReUsableCode.RegistryHelpers
{
    [Serializable]
    public class RegistryChangeLog
    {
        private string _comments = null;
        private RegistryValueNode _regValueNode;
        private string _timeStampDate = null;
        private string _timeStampTime = null;

        public string TimeStampTime
        {
            get { return _timeStampTime; }
            set { _timeStampTime = value; }
        }
        public string Comments
        {
            get { return _comments; }
            set { _comments = value; }
        }

        public RegistryValueNode RegValueNode
        {
            get { return _regValueNode; }
            set { _regValueNode = value; }
        }

        public string TimeStampDate
        {
            get { return _timeStampDate; }
            set { _timeStampDate = value; }
        }

        /// <summary>
        /// OpenOrCreate makes an empty file when none exists, so a first run yields an empty list
        /// instead of an exception; FileShare.None blocks other opens while reading.
        /// </summary>
        public static ArrayList DeSerializeKeyCount(String regChangeArchiveSavePath)
        {
            Stream strm = null;
            ArrayList retList = new ArrayList();
            try
            {
                
                IFormatter formatter = new BinaryFormatter();
                formatter.Binder = new RegistryChangeLogBinder();
                strm = new FileStream(regChangeArchiveSavePath, FileMode.OpenOrCreate, FileAccess.Read, FileShare.None);

                // The length check skips deserializing an empty file, which would throw.
                if (strm != null && strm.Length > 0)
                    retList = (ArrayList)formatter.Deserialize(strm);
            }
            finally
            {
                if (strm != null)
                    strm.Close();
            }
            return retList;
        }

        /// <summary>
        /// FileMode.Create truncates any existing archive, so the list passed in replaces the
        /// file's contents. Failures surface as exceptions rather than a false result.
        /// </summary>
        public static bool SerializeRegChanges(ArrayList archiveLog, string regChangeArchiveSavePath)
        {
            Stream strm = null;
            try
            {
                IFormatter formatter = new BinaryFormatter();
                strm = new FileStream(regChangeArchiveSavePath, FileMode.Create, FileAccess.Write, FileShare.None);
                formatter.Serialize(strm, archiveLog);
            }
            finally
            {
                if (strm != null)
                    strm.Close();
            }
            return true;
        }

        /// <summary>
        /// Resolves each type name in the stream and admits it only if it appears in allowedTypes.
        /// </summary>
        private sealed class RegistryChangeLogBinder : SerializationBinder
        {
            private static readonly Type[] allowedTypes = new Type[] {
                typeof(ArrayList), typeof(object[]), typeof(RegistryChangeLog), typeof(RegistryValueNode),
                typeof(RegistryValueNode.RegistryChangeType), typeof(RegistryValueNode.Action),
                typeof(Microsoft.Win32.RegistryValueKind), typeof(string), typeof(string[]), typeof(byte[]),
                typeof(int), typeof(long) };

            /// <summary>
            /// A name that does not resolve, or resolves to a type outside the list, throws
            /// SerializationException and stops the whole load. Any new field type added to
            /// RegistryChangeLog or RegistryValueNode must be listed here, or archives containing
            /// it will not load.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || Array.IndexOf(allowedTypes, type) < 0)
                    throw new SerializationException("Unexpected type in registry change archive: " + typeName);
                return type;
            }
        }
    }
}
