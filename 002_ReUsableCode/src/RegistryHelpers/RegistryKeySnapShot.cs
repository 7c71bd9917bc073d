/*
 * Takes snapshots of the values, or the subkey names, under one registry key and compares a fresh
 * snapshot with the stored one, reporting changes as RegistryValueNode entries tagged with a
 * change type. A caller builds a RegistryKeySnapShot with a REGISTRYKEYTOMONITOR setting and calls
 * TakeRegistryKeySnapShot once to set the baseline. It then calls FindAlteredKeys repeatedly; each
 * call diffs against the baseline and then makes the new snapshot the baseline.
 * REGISTRYKEYTOMONITOR holds one monitored key's settings, and its static reader builds a list of
 * them from an XML file.
 */
using System;
using Microsoft.Win32;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace ReUsableCode.RegistryHelpers
{
	/// <summary>
	/// Holds the baseline for one hive and subpath; RegistryKeyToMonitor is dereferenced on every
	/// snapshot, so it must be non-null, and its MonitorForNewSubKeys flag picks value mode or
	/// subkey-name mode.
	/// </summary>
	[Serializable()]
	public class RegistryKeySnapShot
	{
		private RegistryHive _hive;
		private string _subPath;
        /// <summary>
        /// Static, so it is shared by every instance; only FindAlteredKeysOLD reads or adds to it.
        /// </summary>
        private static ArrayList runningLogOfAlteredKeys = new ArrayList();
        /// <summary>
        /// Static, so FindAlteredKeys calls on all instances run one at a time, not just calls on
        /// the same object.
        /// </summary>
        private static object lockFindAlteredKeys = new object();
		/// <summary>
		/// Baseline list of RegistryValueNode; it stays null until TakeRegistryKeySnapShot runs,
		/// and FindAlteredKeys expects it to be set.
		/// </summary>
		private ArrayList snapShot;

		private bool _monitorForNewSubFolders = false;
		public bool MonitorForNewSubFolders
		{
			get{return _monitorForNewSubFolders;}
			set{	_monitorForNewSubFolders = value;}
		}
		private REGISTRYKEYTOMONITOR _registryKeyToMonitor;
		public REGISTRYKEYTOMONITOR RegistryKeyToMonitor
		{
			get { return _registryKeyToMonitor; }
			set { _registryKeyToMonitor = value; }
		}

		/// <summary>
		/// Value names to watch one by one; each is matched against ValueName with exact,
		/// case-sensitive string equality, so the elements should be strings.
		/// </summary>
		private ArrayList _focusKeys = new ArrayList();
		public ArrayList FocusKeys
		{
			get { return _focusKeys; }
			set { _focusKeys = value; }
		}
		

		
		/// <summary>
		/// Stores settings only; no registry access happens until a snapshot is taken.
		/// </summary>
		public RegistryKeySnapShot(RegistryHive hive, string subPath, 
			REGISTRYKEYTOMONITOR rkToMonitor)
		{
			RegistryKeyToMonitor = rkToMonitor;
			_hive = hive;
			_subPath = subPath;
		}

		public ArrayList TakeRegistryKeySnapShot()
		{
			return TakeRegistryKeySnapShot(_hive, _subPath);
		}
		public ArrayList TakeRegistryKeySnapShot(RegistryHive hive, 
			string subPath)
		{
			RegistryKey RootKey = RegistryHelper.ConvertRegistryHiveToRegistryKey(hive);
			// OpenSubKey opens read-only and returns null when the subkey is missing, which yields
			// an empty snapshot rather than an exception.
			RootKey = RootKey.OpenSubKey(subPath);
			// The field is replaced on every call, so calling this on the monitored object resets
			// the baseline; the returned list is that same object.
			snapShot = new ArrayList();
            if (RootKey != null)
			{
				{
					// Value mode records name, data and kind per value; subkey mode records only
					// each subkey name in ValueName and leaves Data unset.
					if (!this.RegistryKeyToMonitor.MonitorForNewSubKeys)
					{
						string [] valueNames = RootKey.GetValueNames();
						for (int i = 0; i < valueNames.Length; i++)
						{
							RegistryValueNode valueNode = new RegistryValueNode();
							// A value whose read throws is left out, so if the baseline had it,
							// the next diff treats it as deleted.
							try
							{
                                valueNode.Data = RootKey.GetValue(valueNames[i]);
                                valueNode.DataType = RootKey.GetValueKind(valueNames[i]);
								valueNode.ValueName = valueNames[i];
								valueNode.Hive = RegistryHelper.GetRootKeyAsStringFromFullPath(RootKey.Name);
								valueNode.SubPath = subPath;
								snapShot.Add(valueNode);
							}
							catch(Exception e1)
							{
								
								
							}

                        }
                    }
					else
					{
						string [] subKeys = RootKey.GetSubKeyNames();
						for(int i = 0; i < subKeys.Length; i++)
						{
							RegistryValueNode valueNode = new RegistryValueNode();
							valueNode.ValueName = subKeys[i];
							valueNode.Hive = RegistryHelper.GetRootKeyAsStringFromFullPath(RootKey.Name);
							valueNode.SubPath = subPath;	
							snapShot.Add(valueNode);
						}
					}
				}
				RootKey.Close();
			}
            return snapShot;
		}

		public ArrayList FindAlteredKeys()
		{
            lock (lockFindAlteredKeys)
            {
                // A separate instance takes the snapshot so this.snapShot still holds the baseline
                // while the comparison runs.
                RegistryKeySnapShot rk1 = new RegistryKeySnapShot(this._hive, this._subPath, this.RegistryKeyToMonitor);

                ArrayList ssNew = rk1.TakeRegistryKeySnapShot();

                ArrayList al = new ArrayList();
                // The full diff runs only in value mode with no focus keys; new names come first
                // in the result, then deleted and altered ones.
                if (this.FocusKeys.Count == 0 && RegistryKeyToMonitor.MonitorForNewSubKeys == false)
                {
                    ArrayList al1 = FindDeletedAndAlteredKeys(ssNew);
                    ArrayList al2 = FindNewKeys(ssNew);
                    al2.InsertRange(al2.Count, al1);
                    al = al2;
                }
                // Focus mode checks only the listed names; every other value is ignored.
                if (this.FocusKeys.Count > 0)
                {
                    RegistryValueNode rvnCurrent = new RegistryValueNode();
                    bool found = false;
                    for (int i = 0; i < FocusKeys.Count; i++)
                    {
                        found = false;
                        foreach (RegistryValueNode vn in ssNew)
                        {
                            if (vn.ValueName.Equals(FocusKeys[i]))
                            {
                                found = true;
                                rvnCurrent = new RegistryValueNode();
                                // The match is copied into a fresh node so the edits below leave
                                // the new snapshot, which becomes the baseline, untouched.
                                vn.Clone(rvnCurrent);
                                break;
                            }
                        }
                        if (found)
                        {
                            RegistryValueNode rvn = FindRegistryValueNode(FocusKeys[i].ToString());
                            if (rvn == null)
                            {
                                rvnCurrent.RegChangeType = RegistryValueNode.RegistryChangeType.NewValueName;
                                al.Add(rvnCurrent);
                            }
                            else if (!rvn.Equals(rvnCurrent))
                            {
                                // For a changed value the result holds baseline data in Data and
                                // current data in NewData: baseline 5 and current 10 give Data 5
                                // and NewData 10.
                                rvnCurrent.NewData = rvnCurrent.Data;
                                rvnCurrent.Data = rvn.Data;
                                al.Add(rvnCurrent);
                            }
                        }
                        else
                        {
                            // Gone now but present in the baseline: the baseline node itself is
                            // tagged and returned.
                            rvnCurrent = FindRegistryValueNode(FocusKeys[i].ToString());
                            if (rvnCurrent != null)
                            {
                                rvnCurrent.RegChangeType = RegistryValueNode.RegistryChangeType.DeletedValueName;
                                al.Add(rvnCurrent);
                            }
                        }
                    }
                }
                // Subkey mode discards any result built above and returns the subkey diff instead.
                if (this.RegistryKeyToMonitor.MonitorForNewSubKeys)
                {
                    al = FindNewSubKeys(ssNew);
                }

                

                snapShot = ssNew;
                return al;
            }
		}

		private bool IsNewKey(ArrayList ssNew, string keyPath)
		{
			return false;
		}

		/// <summary>
		/// Reports each baseline entry with no equal entry in the new list, as NewValueData when
		/// its name still exists and DeletedValueName otherwise; baseline nodes are tagged in
		/// place. With an empty baseline nothing is reported.
		/// </summary>
		private ArrayList FindNewSubKeys(ArrayList snapShotNew)
		{
			ArrayList al = new ArrayList();
			if (snapShot.Count > 0)
			{
				for (int i = 0 ; i < snapShot.Count; i++)
				{
				
					if (!snapShotNew.Contains(snapShot[i]))
					{	
						RegistryValueNode vn = (RegistryValueNode)snapShot[i];
						RegistryValueNode.RegistryChangeType ct;
						if (HasValueName(snapShotNew, vn))
						{
							ct = RegistryValueNode.RegistryChangeType.NewValueData;
						}
						else
						{
							ct = RegistryValueNode.RegistryChangeType.DeletedValueName;
						}
						vn.RegChangeType = ct;
						al.Add(vn);
					}
				}
			}
			else
			{
				for (int i = 0 ; i < snapShotNew.Count; i++)
				{
				
					
				}
			}
			return al;
		}

		/// <summary>
		/// Linear search by name; on the first match it copies that node's Data into vn.NewData,
		/// which is how callers carry the current data onto a baseline node.
		/// </summary>
		private bool HasValueName(ArrayList snapShotNew, RegistryValueNode vn)
		{
			for (int i = 0;i < snapShotNew.Count;i++)
			{
				if (((RegistryValueNode)snapShotNew[i]).ValueName.Equals(vn.ValueName))
				{
					vn.NewData = ((RegistryValueNode)snapShotNew[i]).Data;
					return true;}
			}
			return false;
		}
		
		/// <summary>
		/// Example: the baseline has Timeout with data 5 and the new list has no equal node but
		/// does have a Timeout node with data 10, so the baseline node is tagged NewValueData with
		/// NewData 10.
		/// </summary>
		private ArrayList FindDeletedAndAlteredKeys(ArrayList snapShotNew)
		{
			ArrayList al = new ArrayList();
			for (int i = 0 ; i < snapShot.Count; i++)
			{
				
				if (!snapShotNew.Contains(snapShot[i]))
				{	
                    RegistryValueNode vn = (RegistryValueNode)snapShot[i];
					RegistryValueNode.RegistryChangeType ct;
                    if (HasValueName(snapShotNew, vn))
                    {
                        ct = RegistryValueNode.RegistryChangeType.NewValueData;
                    }
					else
					{
                        ct = RegistryValueNode.RegistryChangeType.DeletedValueName;
                    }
                    vn.RegChangeType = ct;
                    al.Add(vn);
				}
			}
			return al;
		}
		/// <summary>
		/// Reports new entries with no equal baseline node whose name the baseline also lacks; a
		/// name whose data changed is left to FindDeletedAndAlteredKeys so it is not reported
		/// twice.
		/// </summary>
		private ArrayList FindNewKeys(ArrayList snapShotNew)
		{
			ArrayList al = new ArrayList();
			for (int i = 0 ; i < snapShotNew.Count; i++)
			{
				
				if (!snapShot.Contains(snapShotNew[i]))
				{
					RegistryValueNode vn = (RegistryValueNode)snapShotNew[i];
                    // When the name exists, this call writes the baseline data into the new node's
                    // NewData.
                    if (!HasValueName(snapShot, vn))
                    {
                        vn.RegChangeType = RegistryValueNode.RegistryChangeType.NewValueName;
                        al.Add(vn);
                    }

				}
			}
			return al;
		}
		/// <summary>
		/// Returns the first baseline node whose name matches exactly, or null.
		/// </summary>
		private RegistryValueNode FindRegistryValueNode(string valueName)
		{
			RegistryValueNode vn;
			for (int i = 0 ; i < this.snapShot.Count; i++)
			{
				vn = (RegistryValueNode)this.snapShot[i];
				if (vn.ValueName.Equals(valueName))
				{
					return vn;
				}
			}
			return null;
		}
		/// <summary>
		/// Diffs both ways but filters through the static running log, so a node already logged by
		/// any instance is not reported again; log entries missing from the new snapshot are
		/// reported as deleted.
		/// </summary>
		private ArrayList FindAlteredKeysOLD()
		{
			RegistryKeySnapShot rk1 = new RegistryKeySnapShot(this._hive, this._subPath, this.RegistryKeyToMonitor);

			ArrayList ssNew = rk1.TakeRegistryKeySnapShot();

			RegistryValueNode vn;
			ArrayList almain = new ArrayList();
			for (int i = 0 ; i < ssNew.Count; i++)
			{
				if (!snapShot.Contains(ssNew[i]) && !runningLogOfAlteredKeys.Contains(ssNew[i]))
				{
					runningLogOfAlteredKeys.Add(ssNew[i]);
					vn = (RegistryValueNode)ssNew[i];
					almain.Add(vn);
				}
			}

			for (int i = 0 ; i < snapShot.Count; i++)
			{
				if (!ssNew.Contains(snapShot[i]) && !runningLogOfAlteredKeys.Contains(snapShot[i]))
				{
					runningLogOfAlteredKeys.Add(snapShot[i]);
					vn = (RegistryValueNode)snapShot[i];
					vn.RegChangeType = RegistryValueNode.RegistryChangeType.DeletedValueName;
						almain.Add(vn);
				}
			}
			for(int i = 0; i < runningLogOfAlteredKeys.Count; i++)
			{
				if (!ssNew.Contains(runningLogOfAlteredKeys[i]))
				{
					vn = (RegistryValueNode)runningLogOfAlteredKeys[i];
					vn.RegChangeType = RegistryValueNode.RegistryChangeType.DeletedValueName;
					almain.Add(vn);
				}
			}
			
			
			return almain;
		}

		/// <summary>
		/// Compares against any object's ToString, ignoring case: hive LocalMachine with subpath
		/// Software\App gives localmachine\software\app, and an empty subpath gives localmachine. A
		/// null argument throws NullReferenceException.
		/// </summary>
		public override bool Equals(object obj)
		{
			string hiveSubPath = obj.ToString().ToLower();
			string hive = this._hive.ToString() + ((this._subPath.Length > 0) ? @"\" + this._subPath : this._subPath);
			
			if (hive.ToLower().Equals(hiveSubPath))
			{
				
				return true;
			}
			else
			{
				return false;
			}
		
			
		}

	
	}

	/// <summary>
	/// Settings for one monitored key, as read from the XML file.
	/// </summary>
	public class REGISTRYKEYTOMONITOR
	{
		private string _hive;
		private string _path;
		private bool _monAllKeys;
		private string _group;
		private ArrayList _keys;
		private bool _monitorSubKeyValues = false;
		public bool MonitorSubKeyValues
		{
			get{return _monitorSubKeyValues;}
			set{	_monitorSubKeyValues = value;}
		}
		private bool _monitorForNewSubKeys = false;
		public bool MonitorForNewSubKeys
		{
			get{return _monitorForNewSubKeys;}
			set{	_monitorForNewSubKeys = value;}
		}
		public ArrayList Keys
		{
			get{return _keys; }
			set{_keys = value;}
		}
		public string Hive
		{
			get{return _hive;}
			set{_hive = value;}
		}
		public string Path
		{
			get{return _path;}
			set{_path = value;}
		}
		public bool MonAllKeys
		{
			get{return _monAllKeys;}
			set{_monAllKeys = value;}
		}
		public string Group
		{
			get{return _group;}
			set{_group = value;}
		}

		/// <summary>
		/// Shallow copy: the clone shares the same Keys list, so keys added to one show in the
		/// other.
		/// </summary>
		public REGISTRYKEYTOMONITOR Clone()
		{
			REGISTRYKEYTOMONITOR rk = new REGISTRYKEYTOMONITOR();
			rk._group = this._group;
			rk._hive = this._hive;
			rk._keys = this._keys;
			rk._monAllKeys = this._monAllKeys;
			rk._monitorSubKeyValues = this._monitorSubKeyValues;
			rk._monitorForNewSubKeys = this._monitorForNewSubKeys;
			rk._path = this._path;
			
			return rk;
		}

		/// <summary>
		/// Returns an empty list when the file is missing. The forward-only reader expects each
		/// HIVE element's children in a fixed order: path, monitor-all flag, KEY elements,
		/// NodeName, MONITORSUBKEYVALUES, MONITORFORNEWSUBKEYS. The path and flag elements are
		/// taken by position, not by name.
		/// </summary>
		public static ArrayList GetRegistryKeysToMonitor(string fileName)
		{
			ArrayList al;
			REGISTRYKEYTOMONITOR rk = null;
			ArrayList rkAl = new ArrayList();
			if (File.Exists(fileName))
			{
				XmlTextReader xtr = new XmlTextReader(fileName);
				// A null resolver stops external resources such as DTDs from being fetched.
				xtr.XmlResolver = null;
				while(xtr.Read())
				{
					if (xtr.NodeType == XmlNodeType.Element)
					{
						if (xtr.Name.Equals("HIVE"))
						{
							rk = new REGISTRYKEYTOMONITOR();
							// Hive comes from the first attribute of HIVE, whatever that attribute
							// is named.
							xtr.MoveToFirstAttribute();
							rk.Hive = xtr.Value;
							while(xtr.NodeType != XmlNodeType.Element && !xtr.EOF)	
								xtr.Read(); 
							rk.Path = xtr.ReadInnerXml();
							while(xtr.NodeType != XmlNodeType.Element && !xtr.EOF)	
								xtr.Read(); 
							// Convert.ToBoolean accepts "true" or "false" in any case; other text
							// throws FormatException.
							rk.MonAllKeys = Convert.ToBoolean(xtr.ReadInnerXml());
							al = new ArrayList();
							// When MonAllKeys is true, Keys is left as an empty list.
							if (!rk.MonAllKeys)
							{
								while(!xtr.Name.Equals("KEY") && !xtr.EOF)
									xtr.Read();
								while(xtr.Name.Equals("KEY"))
								{

									// ReadInnerXml moves past each KEY element and Read advances
									// once more before the next name check, so only consecutive
									// KEY elements are collected.
									al.Add(xtr.ReadInnerXml());
									xtr.Read();
								}
							}
							rk.Keys = al;
							while(!xtr.Name.Equals("NodeName") && !xtr.EOF)
								xtr.Read();
							rk.Group = xtr.ReadInnerXml();
							// Added before the last two flags are read; they are set on the same
							// object, so the list entry still gets them.
							rkAl.Add(rk);
							while(!xtr.Name.Equals("MONITORSUBKEYVALUES") && !xtr.EOF)
								xtr.Read();
							rk.MonitorSubKeyValues = Convert.ToBoolean(xtr.ReadInnerXml());
							while(!xtr.Name.Equals("MONITORFORNEWSUBKEYS") && !xtr.EOF)
								xtr.Read();
							rk.MonitorForNewSubKeys = Convert.ToBoolean(xtr.ReadInnerXml());
						}
					}
				}
				xtr.Close();
			}
			return rkAl;
			
		}
	}

}
