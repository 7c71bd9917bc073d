/*
 * Describes one registry value with its hive, subkey path, name, kind, old and new data, change
 * kind and the action chosen for it, and compares values to detect changes. Equals treats two
 * nodes as equal when hive, name and kind match ignoring case and the data is unchanged. Otherwise
 * it records on its argument which change it found, checking name, then data, then kind.
 * ConvertData renders data as text for string, multi-string and binary kinds. FindValueNameIndex
 * and HasValueName search lists by exact value name.
 */
using System;
using System.Text;
using Microsoft.Win32;
using System.Collections;

namespace ReUsableCode.RegistryHelpers
{
    [Serializable]
    public class RegistryValueNode
    {
        
        /// <summary>
        /// NewValueName is 0, which is also the default of a new node, so it can only be tested
        /// with ==, not as a set bit.
        /// </summary>
        [Flags]
        public enum RegistryChangeType
        {
            NewValueName = 0x0000,
            NewValueData = 0x0001,
            NewValueDataType = 0x0002,
            DeletedValueName = 0x0004
        }
        
        /// <summary>
        /// Accepted is 0 as well; new nodes start at NoAction through the field initializer.
        /// </summary>
        [Flags]
        public enum Action
        {
            Accepted = 0x0000,
            Denied = 0x0001,
            NoAction = 0x0002
        }

        private string hive = string.Empty;
        private string valueName = string.Empty;
        private RegistryValueKind dataType;
        private object data = null;
        private RegistryChangeType regChangeType;
        private string subPath;
        private object newData = null;
        private Action _actionTaken = Action.NoAction;

        public Action ActionTaken
        {
            get { return _actionTaken; }
            set { _actionTaken = value; }
        }
        
        public object NewData
        {
            get { return newData; }
            set { newData = value; }
        }

        public string SubPath
        {
            get { return subPath; }
            set { subPath = value; }
        }

        public RegistryChangeType RegChangeType
        {
            get { return regChangeType; }
            set { regChangeType = value; }
        }
       
        
        public string ValueName
        {
            get { return valueName; }
            set { valueName = value; }
        }

        public string Hive
        {
            get { return hive; }
            set { hive = value; }
        }

        public object Data
        {
            get { return data; }
            set { data = value; }
        }

        public RegistryValueKind DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }

        /// <summary>
        /// Copies every property except ActionTaken into the given node and returns that same node,
        /// which must not be null. Data and NewData are assigned by reference, so arrays end up
        /// shared between both nodes.
        /// </summary>
        public RegistryValueNode Clone(RegistryValueNode vnNewFocus)
        {
            vnNewFocus.Data = this.Data;
            vnNewFocus.DataType = this.DataType;
            vnNewFocus.Hive = this.Hive;

            vnNewFocus.NewData = this.NewData;
            vnNewFocus.RegChangeType = this.RegChangeType;
            vnNewFocus.SubPath = this.SubPath;
            vnNewFocus.ValueName = this.ValueName;

            return vnNewFocus;
        }

        /// <summary>
        /// Returns the index of the first node whose ValueName matches exactly, case-sensitive, or
        /// -1; hive and path are not compared.
        /// </summary>
        public static int FindValueNameIndex(ArrayList vNodes, RegistryValueNode _vnToCompare)
        {
            for (int i = 0; i < vNodes.Count; i++)
            {
                RegistryValueNode vn = (RegistryValueNode)vNodes[i];
                if (vn.ValueName.Equals(_vnToCompare.ValueName))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Uses the same exact, case-sensitive name match as FindValueNameIndex, returning only
        /// whether a match exists.
        /// </summary>
        public static bool HasValueName(ArrayList ignoreKeys, RegistryValueNode ignore)
        {
            foreach (RegistryValueNode ig in ignoreKeys)
            {
                if (ig.ValueName.Equals(ignore.ValueName))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Example: a multi-string {"a","b"} becomes "a b", binary data is decoded as ASCII, and
        /// other kinds such as DWord give an empty string, as does null data.
        /// </summary>
        private string ConvertData(object data, RegistryValueKind datatype)
        {
            if ((datatype == RegistryValueKind.String)
                || (datatype == RegistryValueKind.ExpandString))
            {
                if (data != null)
                    return data.ToString();

                return string.Empty;
            }
            else if (dataType == RegistryValueKind.MultiString)
            {
                string[] parms = (string[])data;
                if (parms != null)
                {
                    StringBuilder build = new StringBuilder();

                    for (int i = 0; i < parms.Length; i++)
                    {
                        if (i > 0)
                            build.Append(" ");

                        build.Append(parms[i]);
                    }
                    return build.ToString();
                }
            }
            else if (datatype == RegistryValueKind.Binary)
            {
              if (data != null)
              {
                // ASCII decoding turns bytes above 127 into '?'.
                return System.Text.Encoding.ASCII.GetString((byte[])data);
              }
            }
            return string.Empty;
        }

        public string ToStringData()
        {
            return ConvertData(this.Data, this.DataType);
        }

        public string ToStringNewData()
        {
            return ConvertData(this.NewData, this.DataType);
        }

        /// <summary>
        /// Compares according to rvn's kind: strings ignore case and binary data is compared byte
        /// by byte. Kinds other than string, multi-string and binary, such as DWord, always count
        /// as unchanged. For string kinds, null Data on either node throws.
        /// </summary>
        public bool HasDataChanged(RegistryValueNode rvn)
        {
            switch (rvn.DataType)
            {
                case RegistryValueKind.String:
                case RegistryValueKind.ExpandString:
                     return !this.Data.ToString().ToLower().Equals(rvn.Data.ToString().ToLower());

                case RegistryValueKind.MultiString:
                    string[] rvnList = (string[])rvn.Data;
                    // A different kind on this node counts as a change before its data is cast.
                    if (this.DataType != RegistryValueKind.MultiString)
                        return true;

                    string[] thislist = (string[])this.Data;
                    // A length difference is a change; otherwise elements are compared pairwise,
                    // ignoring case.
                    if (thislist.Length != rvnList.Length)
                        return true;

                    for (int i = 0; i < rvnList.Length; i++)
                        if (!rvnList[i].ToLower().Equals(thislist[i].ToLower()))
                            return true;

                    return false;

                case RegistryValueKind.Binary:
                    byte[] rvnbinlist = (byte[])rvn.Data;
                    if (this.DataType != RegistryValueKind.Binary)
                        return true;

                    byte[] thisbinlist = (byte[])this.Data;
                    if (thisbinlist.Length != rvnbinlist.Length)
                        return true;

                    for (int i = 0; i < rvnbinlist.Length; i++)
                        if (rvnbinlist[i] != thisbinlist[i])
                            return true;

                    return false; 

                default:
                    return false;
            }
        }

        /// <summary>
        /// obj must be a RegistryValueNode, or the cast throws InvalidCastException, and SubPath is
        /// never compared. Returning false also sets rvn.RegChangeType, so the call changes its
        /// argument. Example: same name and kind with data "A" versus "B" gives NewValueData, and
        /// equal data with a different kind reaches the third check and gives NewValueDataType.
        /// </summary>
        public override bool Equals(object obj)
        {
            RegistryValueNode rvn = (RegistryValueNode)obj;

            if(this.Hive.ToLower().Equals(rvn.Hive.ToLower())
                && ValueName.ToLower().Equals(rvn.ValueName.ToLower())
                    && !HasDataChanged(rvn)
                        && DataType.Equals(rvn.DataType))
            {
                return true;
            }
         
            if (!rvn.valueName.ToLower().Equals(this.ValueName.ToLower()))
            {
                rvn.RegChangeType = RegistryChangeType.NewValueName;   
                return false;
            }

            if (HasDataChanged(rvn))
            {
                rvn.RegChangeType = RegistryChangeType.NewValueData;  
                return false;
            }

            if (rvn.DataType != this.DataType)
            {
                rvn.RegChangeType = RegistryChangeType.NewValueDataType;  
                return false;
            }

            // Reached when only Hive differs; RegChangeType is left as it was.
            return false;
        }
       
    }
}
