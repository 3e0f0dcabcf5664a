using System;
using System.Text;
using System.Xml;
using Microsoft.Win32;
using System.Windows.Forms;

namespace VMEManagerx64
{
	/// <summary>
	/// Holds every setting in memory and mirrors it to one XML file. Each setter rewrites the whole
	/// file from the in-memory values, so anything another process changed on disk since the last
	/// load is overwritten.
	/// </summary>
	public class Config
	{

		private const string sSHAREDLOCATION  = "\\VME\\";
		private const string sCONFIGFILE      = "config.xml";

		private static string sSHAREDDOCREG   = @"SOFTWARE\Microsoft\Windows\CurrentVersion\explorer\Shell Folders";
		private static string sSHAREDDOCKEY   = "Common Documents";

		private static string sENCODINGPORT   = "encodingport";
		private static string sLIBRARYMONITOR = "librarymonitor";
		private static string sVMEPORT        = "vmeport";
		private static string sDEFAULTPROFILE = "defaultprofile";
		private static string sPRIMARYSERVER  = "primaryserver";
		private static string sPRIMARYSERVERPORT= "primaryserverport";
		private static string sSTATUS         = "status";
		private static string sERROR          = "error";
       
		private static string sLIVE           = "live";
		private static string sVALUEATT       = "value";

		private static string sSTARTELEMENT   = "vme";


		private static string sSCHEDULEMONITOR= "schedulemonitor";
		private static string sSCHEDULEFROM   = "schedulefrom";
		private static string sSCHEDULETO     = "scheduleto";
		private static string sSCHEDULELIVE   = "schedulelive";
		private static string sSCHEDULEPROFILE= "scheduleprofile";
		private static string sSCHEDULEMOVE   = "schedulemove";
		private static string sSCHEDULEPATH   = "schedulepath";

		private int iEncPort;
		private int iVMEPort;
		private string sDefaultProfile;
		private string sStatus;
		private string sError;
		private string sSharePath;
		private bool   lLive;
		private bool   lLibraryMonitor;
		private string sPrimaryServer;
		private int    iPrimaryServerPort;

		private bool   lScheduleMonitor;
        private bool   lScheduleLive;
        private string sScheduleFrom;
        private string sScheduleTo;
        private string sScheduleProfile;
        private bool   lScheduleMove;
        private string sSchedulePath;

		/// <summary>
		/// These defaults apply when the file is missing, unreadable or lacks an element. The
		/// constructor does not read the file; loadConfigFile must be called for stored values to
		/// replace these.
		/// </summary>
		public Config()
		{
			iEncPort          = 8080;
			iVMEPort          = 5050;
			sStatus           = "";
			sError            = "";
			sPrimaryServer    = System.Environment.MachineName;
			// Starts equal to the VME port, 5050.
			iPrimaryServerPort= iVMEPort;
			// Resolved once here; every file path later in this class is built from it.
			sSharePath        = findSharedDocumentsPath();
			sDefaultProfile   = "";
			lLive             = true;
			lLibraryMonitor   = false;

			lScheduleMonitor  = false;
			lScheduleLive     = false;
			// Times are kept as free text and are never parsed or checked in this class.
			sScheduleFrom     = "01:00 am";
			sScheduleTo       = "03:00 am";
			sScheduleProfile  = "";
			lScheduleMove     = true;
            sSchedulePath     = "";
		}

		/// <summary>
		/// loadConfigFile
		/// 
		/// Reads and parses the config.xml file.
		/// </summary>
		public void loadConfigFile()
		{
			getConfigFileValues();
		}

		/// <summary>
		/// findSharedDocumentsPath
		/// 
		/// Looks in the registry to see where the Shared Documents folder is 
		/// located.
		/// </summary>
		private string findSharedDocumentsPath()
		{
			string sPath;

			try
			{
				RegistryKey rk = Registry.LocalMachine;

				// If the key is missing, OpenSubKey returns null and the next line throws, which
				// the catch turns into an empty path. If only the value is missing, GetValue
				// returns null without throwing.
				rk = rk.OpenSubKey(sSHAREDDOCREG);

				sPath          = (string)rk.GetValue(sSHAREDDOCKEY);

			}
			catch (Exception)
			{
				sPath = "";
				Console.WriteLine("Failed to obtain share path from registry.");
			}

			return sPath;
		}

		/// <summary>
		/// getPrimaryServer
		/// 
		/// Returns the name of the Primary VMEServer
		/// </summary>
		public string getPrimaryServer()
		{
			// Falls back to this machine's name when the file held an empty value or had no value
			// attribute.
			if ((sPrimaryServer == null) || (sPrimaryServer.Length == 0))
			{
				return System.Environment.MachineName;
			} 
			else 
			{
				return sPrimaryServer;
			}
		}

		/// <summary>
		/// getPrimaryServerPort
		/// 
		/// Returns the port the Primary VMEServer
		/// </summary>
		public int getPrimaryServerPort()
		{
			// Zero means follow the VME port, e.g. a stored 0 with a vmeport of 6000 returns 6000.
			if (iPrimaryServerPort == 0)
			{
				return iVMEPort;
			} 
			else 
			{
				return iPrimaryServerPort;
			}
		}

		/// <summary>
		/// getLibraryMonitor
		/// 
		/// Returns whether the library monitoring checkbox is checked.
		/// </summary>
		public bool getLibraryMonitor()
		{
			return lLibraryMonitor;
		}

		/// <summary>
		/// getScheduleMonitor
		/// 
		/// Returns whether the schedule monitor checkbox is checked.
		/// 
		/// </summary>
		public bool getScheduleMonitor()
		{
			return lScheduleMonitor;
		}

		/// <summary>
		/// getLive
		/// 
		/// Returns whether the live radio button is checked.
		/// </summary>
		public bool getLive()
		{
			return lLive;
		}

		/// <summary>
		/// getEncodingPort
		/// 
		/// Returns the current setting of the encoding port.
		/// </summary>
		public int getEncodingPort()
		{
			return iEncPort;
		}

		/// <summary>
		/// getVMEPort
		/// 
		/// Returns the current setting of the VME port.
		/// </summary>
		public int getVMEPort()
		{
			return iVMEPort;
		}

		/// <summary>
		/// getDefaultProfile
		/// 
		/// Returns the current setting of the default encoding profile.
		/// </summary>
		public string getDefaultProfile()
		{
			return sDefaultProfile;
		}

		/// <summary>
		/// getConfigFileValues
		/// 
		/// Opens the shared documents path/VME/config.xml file and calls the
		/// parser for it.
		/// </summary>
		private void getConfigFileValues()
		{
			// A null share path concatenates as empty, so with an empty or null path the file
			// becomes "\VME\config.xml", rooted on the current drive.
			string FILE = sSharePath + sSHAREDLOCATION + sCONFIGFILE;
			
			// A missing file or folder raises an IOException subclass, which is swallowed here and
			// leaves the current values unchanged.
			try 
			{
				using (System.IO.Stream Strm = System.IO.File.OpenRead(FILE)) 
				{
					parseConfigFile(Strm);
					Strm.Close();
				}
			}
			catch (System.IO.IOException e) 
			{
				Console.WriteLine("Error Occured while reading XML: " + e.Message);
			}
		}

		/// <summary>
		/// getPath
		/// 
		/// Returns the path of the VME directory.
		/// 
		/// Typically c:\documents and settings\all users\shared documents\VME\
		/// </summary>
		public string getPath()
		{
			return sSharePath + sSHAREDLOCATION;
		}

		/// <summary>
		/// getSchedulePath(
		/// 
		/// Returns the Schedule referenceable path from the config.xml file.
		/// </summary>
		public string getSchedulePath()
		{
			return sSchedulePath;
		}

		/// <summary>
		/// getScheduleLive
		/// 
		/// Returns the Live/Move (True=Live, False=Move) for the Scheduling.
		/// </summary>
		public bool getScheduleLive()
		{
			return lScheduleLive;
		}

		/// <summary>
		/// getScheduleFrom
		/// 
		/// Returns the start time for schedule encoding.
		/// </summary>
		public string getScheduleFrom()
		{
			return sScheduleFrom;
		}

		/// <summary>
		/// getScheduleTo
		/// 
		/// Returns the end time for schedule encoding.
		/// </summary>
		public string getScheduleTo()
		{
			return sScheduleTo;
		}

		/// <summary>
		/// getScheduleProfile
		/// 
		/// Returns the profile for schedule encoding.
		/// </summary>
		public string getScheduleProfile()
		{
			return sScheduleProfile;
		}

		/// <summary>
		/// getScheduleMove
		/// 
		/// Returns the Move timestamp (True=YES, False=NO) for the Scheduling.
		/// </summary>
		public bool getScheduleMove()
		{
			return lScheduleMove;
		}

		/// <summary>
		/// setConfigFileValues
		/// 
		/// Opens the shared documents path/VME/config.xml file and calls the
		/// xml writer to create the file. Returns false when the file could not be written.
		/// </summary>
		private bool setConfigFileValues()
		{
			// File.Create truncates an existing file before the new content is written. Only
			// IOException is caught here; UnauthorizedAccessException is not one and reaches the
			// caller.
			string FILE = sSharePath + sSHAREDLOCATION + sCONFIGFILE;
            
			try 
			{
				// Open a file for updating
				using (System.IO.Stream Strm = System.IO.File.Create(FILE)) 
				{
					writeConfigFile(Strm);
					Strm.Close();
				}
            
			}
			catch (System.IO.IOException e) 
			{
				Console.WriteLine("error occured: " + e.Message);
				return false;
			}
			return true;
		}

		/// <summary>
		/// writeConfigFile
		/// 
		/// Creates the XML file for config.xml with all of the needed elements 
		/// and inserts all of the configuration settings.
		/// </summary>
		private void writeConfigFile(System.IO.Stream oStream)
		{
			try
			{
				// With a null encoding XmlTextWriter writes UTF-8 and omits the encoding
				// declaration.
				XmlTextWriter writer = new XmlTextWriter(oStream, null);
				try
				{
					// Start the XML Document
					writer.WriteStartDocument();
        
					// Start the <vme> element
					writer.WriteStartElement(sSTARTELEMENT);
					// Turn around and create the <encodingport> element
					writer.WriteStartElement(sENCODINGPORT);
					// Give the encoding port a "value" attribute with the value from
					// the form
					writer.WriteAttributeString(sVALUEATT, iEncPort.ToString());
					// End the <encodingport> element
					writer.WriteEndElement();
					// Start the <vmeport> element
					writer.WriteStartElement(sVMEPORT);
					// Give the VME port a "value" attribute with the value from 
					// the form
					writer.WriteAttributeString(sVALUEATT, iVMEPort.ToString());
					// End the <vmeport> element
					writer.WriteEndElement();
					// Start the <live> element
					writer.WriteStartElement(sLIVE);
					// Give the live a "value" attribute with the value from the form
					if (lLive == true) 
					{
						// Flags are stored as Y or N; parseConfigFile treats only an exact "N" as
						// false.
						writer.WriteAttributeString(sVALUEATT, "Y");
					} 
					else 
					{
						writer.WriteAttributeString(sVALUEATT, "N");
					}
					// End the <live> element
					writer.WriteEndElement();	

					// Start the <librarymonitor> element
					writer.WriteStartElement(sLIBRARYMONITOR);
					// Give the librarymonitor a "value" attribute with the value from the form
					if (lLibraryMonitor == true) 
					{
						writer.WriteAttributeString(sVALUEATT, "Y");
					} 
					else 
					{
						writer.WriteAttributeString(sVALUEATT, "N");
					}
					// End the <librarymonitor> element
					writer.WriteEndElement();

					// Start the <defaultprofile> element
					writer.WriteStartElement(sDEFAULTPROFILE);
					// Give the defaultprofile a "value" attribute with the value from the form
					writer.WriteAttributeString(sVALUEATT, sDefaultProfile);
					// End the <defaultprofile> element
					writer.WriteEndElement();

					writer.WriteStartElement(sPRIMARYSERVER);
					// Give the server a "value" attribute with the value from the form
					writer.WriteAttributeString(sVALUEATT, sPrimaryServer);
					// End the <primaryserver> element
					writer.WriteEndElement();

					// Must stay after the vmeport element, because the parser falls back to the
					// VME port read so far when this value does not parse.
					writer.WriteStartElement(sPRIMARYSERVERPORT);
					// Give the server port a "value" attribute with the value from the form
					writer.WriteAttributeString(sVALUEATT, iPrimaryServerPort.ToString());
					// End the <primaryserverport> element
					writer.WriteEndElement();


					writer.WriteStartElement(sSTATUS);
					// Give the status a "value" attribute with the value from the form
					writer.WriteAttributeString(sVALUEATT, sStatus);
					// End the <status> element
					writer.WriteEndElement();

					writer.WriteStartElement(sERROR);
					// Give the error a "value" attribute with the value from the form
					writer.WriteAttributeString(sVALUEATT, sError);
					// End the <error> element
					writer.WriteEndElement();

					// Start the <schedulemonitor> element
					writer.WriteStartElement(sSCHEDULEMONITOR);
					// Give the schedulemonitor a "value" attribute with the value from the form
					if (lScheduleMonitor == true) 
					{
						writer.WriteAttributeString(sVALUEATT, "Y");
					} 
					else 
					{
						writer.WriteAttributeString(sVALUEATT, "N");
					}
					// End the <schedulemonitor> element
					writer.WriteEndElement();

					writer.WriteStartElement(sSCHEDULEPATH);
					// Give the schedulepath a "value" attribute with the value from the form
					writer.WriteAttributeString(sVALUEATT, sSchedulePath);
					// End the <schedulepath> element
					writer.WriteEndElement();

					// Start the <schedulelive> element
					writer.WriteStartElement(sSCHEDULELIVE);
					// Give the schedulelive a "value" attribute with the value from the form
					if (lScheduleLive == true) 
					{
						writer.WriteAttributeString(sVALUEATT, "Y");
					} 
					else 
					{
						writer.WriteAttributeString(sVALUEATT, "N");
					}
					// End the <schedulelive> element
					writer.WriteEndElement();

					// Start the <schedulefrom> element
					writer.WriteStartElement(sSCHEDULEFROM);
					// Give the schedulefrom a "value" attribute with the value from the form
					writer.WriteAttributeString(sVALUEATT, sScheduleFrom);
					// End the <schedulefrom> element
					writer.WriteEndElement();

					// Start the <scheduleto> element
					writer.WriteStartElement(sSCHEDULETO);
					// Give the scheduleto a "value" attribute with the value from the form
					writer.WriteAttributeString(sVALUEATT, sScheduleTo);
					// End the <scheduleto> element
					writer.WriteEndElement();

					// Start the <scheduleprofile> element
					writer.WriteStartElement(sSCHEDULEPROFILE);
					// Give the scheduleprofile a "value" attribute with the value from the form
					writer.WriteAttributeString(sVALUEATT, sScheduleProfile);
					// End the <scheduleprofile> element
					writer.WriteEndElement();

					// Start the <schedulemove> element
					writer.WriteStartElement(sSCHEDULEMOVE);
					// Give the schedulemove a "value" attribute with the value from the form
					if (lScheduleMove == true) 
					{
						writer.WriteAttributeString(sVALUEATT, "Y");
					} 
					else 
					{
						writer.WriteAttributeString(sVALUEATT, "N");
					}
					// End the <schedulemove> element
					writer.WriteEndElement();

					// End the <vme> element
					writer.WriteEndElement();

					// End the Document
					writer.WriteEndDocument();
				}
				finally
				{
					writer.Close();
				}
			}
			catch (System.Xml.XmlException e)
			{
				Console.WriteLine("error occured: " + e.Message);
			}
		}

		/// <summary>
		/// parseConfigFile
		/// 
		/// Reads through the XML file that was created by writeConfigFile and 
		/// inserts the configuration settings into appropriate places.
		/// </summary>
		private void parseConfigFile(System.IO.Stream oStream)
		{
			try 
			{
				XmlTextReader reader = new XmlTextReader(oStream);
				// Stops the reader from resolving DTDs or external entities.
				reader.XmlResolver = null;

				// Elements are matched by name at any depth and case-sensitively. Unknown elements
				// are skipped, and a repeated element overwrites the earlier value.
				while (reader.Read()) 
				{
					XmlNodeType nType = reader.NodeType;

					if (nType == XmlNodeType.Element) 
					{
						if (reader.Name.Equals(sENCODINGPORT)) 
						{
							// If the value attribute is missing, MoveToAttribute returns false and
							// the reader stays on the element, whose Value is empty. Int32.Parse
							// then throws and the default is used; for flags, empty is not "N" and
							// reads as true.
							reader.MoveToAttribute(sVALUEATT);
							try 
							{
								// Non-numeric and out-of-range text both throw, so e.g.
								// "99999999999" falls back to 8080. Any value that fits an Int32
								// is taken as is.
								iEncPort = Int32.Parse(reader.Value);
							}
							catch (Exception)
							{
								iEncPort = 8080;
							}
						}
						else if (reader.Name.Equals(sVMEPORT)) 
						{
							reader.MoveToAttribute(sVALUEATT);
							try 
							{
								iVMEPort = Int32.Parse(reader.Value);
							}
							catch (Exception)
							{
								iVMEPort = 5050;
							}
						}
						else if (reader.Name.Equals(sLIVE)) 
						{
							reader.MoveToAttribute(sVALUEATT);
							// Only an exact "N" clears the flag; "n", "false" or an empty value
							// all leave it true.
							if (reader.Value.Equals("N")) 
							{
								lLive = false;
							} 
							else 
							{
								lLive = true;
							}
						}
						else if (reader.Name.Equals(sLIBRARYMONITOR)) 
						{
							reader.MoveToAttribute(sVALUEATT);
							if (reader.Value.Equals("N")) 
							{
								lLibraryMonitor = false;
							} 
							else 
							{
								lLibraryMonitor = true;
							}
						}
						else if (reader.Name.Equals(sDEFAULTPROFILE)) 
						{
							reader.MoveToAttribute(sVALUEATT);
							sDefaultProfile = reader.Value;
						}
						else if (reader.Name.Equals(sPRIMARYSERVER)) 
						{
							reader.MoveToAttribute(sVALUEATT);
							sPrimaryServer = reader.Value;
						}
						else if (reader.Name.Equals(sPRIMARYSERVERPORT)) 
						{
							reader.MoveToAttribute(sVALUEATT);
  
							try 
							{
								iPrimaryServerPort = Int32.Parse(reader.Value);
							}
							catch (Exception)
							{
								// Uses iVMEPort as set so far in this pass, so the result depends
								// on vmeport appearing earlier in the file.
								iPrimaryServerPort = iVMEPort;
							}
						}
						else if (reader.Name.Equals(sSTATUS)) 
						{
							reader.MoveToAttribute(sVALUEATT);
							sStatus = reader.Value;
						}
						else if (reader.Name.Equals(sERROR)) 
						{
							reader.MoveToAttribute(sVALUEATT);
							sError = reader.Value;
						}
						else if (reader.Name.Equals(sSCHEDULEMONITOR)) 
						{
							reader.MoveToAttribute(sVALUEATT);
							if (reader.Value.Equals("N")) 
							{
								lScheduleMonitor = false;
							} 
							else 
							{
								lScheduleMonitor = true;
							}
						}
						else if (reader.Name.Equals(sSCHEDULEPATH)) 
						{
							reader.MoveToAttribute(sVALUEATT);
							sSchedulePath = reader.Value;
						}
						else if (reader.Name.Equals(sSCHEDULELIVE)) 
						{
							reader.MoveToAttribute(sVALUEATT);
							if (reader.Value.Equals("N")) 
							{
								lScheduleLive= false;
							} 
							else 
							{
								lScheduleLive= true;
							}
						}
						else if (reader.Name.Equals(sSCHEDULEFROM)) 
						{
							reader.MoveToAttribute(sVALUEATT);
							sScheduleFrom = reader.Value;
						}
						else if (reader.Name.Equals(sSCHEDULETO)) 
						{
							reader.MoveToAttribute(sVALUEATT);
							sScheduleTo = reader.Value;
						}
						else if (reader.Name.Equals(sSCHEDULEPROFILE)) 
						{
							reader.MoveToAttribute(sVALUEATT);
							sScheduleProfile = reader.Value;
						}
						else if (reader.Name.Equals(sSCHEDULEMOVE)) 
						{
							reader.MoveToAttribute(sVALUEATT);
							if (reader.Value.Equals("N")) 
							{
								lScheduleMove= false;
							} 
							else 
							{
								lScheduleMove= true;
							}
						}
					}
				}
			}
			catch (System.Xml.XmlException e)
			{
				// A malformed document stops parsing at the error. Settings read before it are
				// kept, and the rest keep their previous values.
				Console.WriteLine("error occured: " + e.Message);
			}
		}

		/// <summary>
		/// setStatus
		/// 
		/// Sets the Status member variable and then updates the config.xml file.
		/// </summary>
		public void setStatus(string sTheStatus)
		{
			sStatus = sTheStatus;
			setConfigFileValues();
		}

		/// <summary>
		/// setError
		/// 
		/// Sets the Error member variable and then updates the config.xml file.
		/// </summary>
		public void setError(string sTheError)
		{
			sError = sTheError;
			setConfigFileValues();
		}

		/// <summary>
		/// setScheduleProps
		/// 
		/// Sets all of the schedule properties.
		/// </summary> 
		public bool setScheduleProps(string sTheSchedulePath, string sTheScheduleFrom, string sTheScheduleTo, string sTheScheduleProfile, string sTheScheduleLive, string sTheScheduleMove, string sTheScheduleMonitor)
		{
			// Null or empty arguments leave the current value. Flags accept "true", "y", "false"
			// or "n" in any case; any other text leaves the flag unchanged. The file is written
			// once, at the end.
			string sValue = "";
			bool lRet = false;

			try
			{
				if ((sTheSchedulePath != null) && (sTheSchedulePath.Length > 0))
				{
					sSchedulePath = sTheSchedulePath;
				}
				
				if ((sTheScheduleLive != null) && (sTheScheduleLive.Length > 0))
				{
					sValue = sTheScheduleLive.ToLower();
					if ((sValue.Equals("true")) || (sValue.Equals("y")))
					{
						lScheduleLive = true;
					}
					else if ((sValue.Equals("false")) || (sValue.Equals("n")))
					{
						lScheduleLive = false;
					}
				}

				if ((sTheScheduleFrom != null) && (sTheScheduleFrom.Length > 0))
				{
					sScheduleFrom = sTheScheduleFrom;
				}
				
				if ((sTheScheduleProfile != null) && (sTheScheduleProfile.Length > 0))
				{
					sScheduleProfile = sTheScheduleProfile;
				}
				
				if ((sTheScheduleTo != null) && (sTheScheduleTo.Length > 0))
				{
					sScheduleTo = sTheScheduleTo;
				}
				
				if ((sTheScheduleMove != null) && (sTheScheduleMove.Length > 0))
				{
					sValue = sTheScheduleMove.ToLower();
					if ((sValue.Equals("true")) || (sValue.Equals("y")))
					{
						lScheduleMove = true;
					}
					else if ((sValue.Equals("false")) || (sValue.Equals("n")))
					{
						lScheduleMove = false;
					}
				}

				if ((sTheScheduleMonitor != null) && (sTheScheduleMonitor.Length > 0))
				{
					sValue = sTheScheduleMonitor.ToLower();
					if ((sValue.Equals("true")) || (sValue.Equals("y")))
					{
						lScheduleMonitor = true;
					}
					else if ((sValue.Equals("false")) || (sValue.Equals("n")))
					{
						lScheduleMonitor = false;
					}
				}

				// False comes back when the file could not be written or an exception reaches
				// this catch.
				lRet = setConfigFileValues();
			}
			catch (Exception)
			{
				lRet = false;
			} 

			return lRet;
		}

		/// <summary>
		/// setSchedulePath
		/// 
		/// Sets the Schedule Path member variable and then updates the config.xml file.
		/// </summary>
		public void setSchedulePath(string sTheSchedulePath)
		{
			sSchedulePath = sTheSchedulePath;
			setConfigFileValues();
		}

		/// <summary>
		/// setScheduleLive
		/// 
		/// Sets the Scheduled Live/Move member variable (True=Live, False=Move) and then updates the 
		/// config.xml file.
		/// </summary>
		public void setScheduleLive(bool lTheScheduleLive)
		{
			lScheduleLive = lTheScheduleLive;
			setConfigFileValues();
		}

		/// <summary>
		/// setScheduleFrom
		/// 
		/// Sets the Schedule From member variable and then updates the config.xml file.
		/// </summary>
		public void setScheduleFrom(string sTheScheduleFrom)
		{
			sScheduleFrom = sTheScheduleFrom;
			setConfigFileValues();
		}

		/// <summary>
		/// setScheduleTo
		/// 
		/// Sets the Schedule To member variable and then updates the config.xml file.
		/// </summary>
		public void setScheduleTo(string sTheScheduleTo)
		{
			sScheduleTo = sTheScheduleTo;
			setConfigFileValues();
		}
		/// <summary>
		/// setScheduleProfile
		/// 
		/// Sets the Schedule Profile member variable and then updates the config.xml file.
		/// </summary>
		public void setScheduleProfile(string sTheScheduleProfile)
		{
			sScheduleProfile = sTheScheduleProfile;
			setConfigFileValues();
		}
		/// <summary>
		/// setScheduleMove
		/// 
		/// Sets the Schedule Move member variable (True=YES, False=NO) and then updates the 
		/// config.xml file.
		/// </summary>
		public void setScheduleMove(bool lTheScheduleMove)
		{
			lScheduleMove = lTheScheduleMove;
			setConfigFileValues();
		}
		/// <summary>
		/// setEncodingPort
		/// 
		/// Sets the Encoding Port which is used to encode the data (such as from
		/// a Live encoding session).
		/// </summary>
		public void setEncodingPort(Int32 iThePort)
		{
			iEncPort = iThePort;
			setConfigFileValues();
		}

		/// <summary>
		/// setPrimaryServer
		/// 
		/// Sets the Primary VMEServer, defaulting to the local machine name.
		/// </summary>
		public void setPrimaryServer(string sThePrimaryServer)
		{
			// An empty or null name is stored as this machine's name, so this setter never writes
			// an empty value to the file.
			if ((sThePrimaryServer == null) || (sThePrimaryServer.Length == 0))
			{
				sPrimaryServer = System.Environment.MachineName;
			} 
			else 
			{
				sPrimaryServer = sThePrimaryServer;
			}

			setConfigFileValues();
		}

		/// <summary>
		/// setPrimaryServerPort
		/// 
		/// Sets the Primary VMEServer Port
		/// </summary>
		public void setPrimaryServerPort(Int32 iThePrimaryServerPort)
		{
			// Zero copies the VME port as it is now. With a vmeport of 5050, passing 0 stores
			// 5050, and a later setVMEPort(6000) does not change it.
			if (iThePrimaryServerPort == 0)
			{
				iPrimaryServerPort = iVMEPort;
			} 
			else 
			{
				iPrimaryServerPort = iThePrimaryServerPort;
			}

			setConfigFileValues();
		}

		/// <summary>
		/// setVMEPort
		/// 
		/// Sets the VME Port, which is used for command and control of the VME 
		/// Server Software.
		/// </summary>
		public void setVMEPort(Int32 iThePort)
		{
			// A primary server port already stored as a number is not changed; only a stored 0
			// follows this value.
			iVMEPort = iThePort;
			setConfigFileValues();
		}

		/// <summary>
		/// setLive
		/// 
		/// Sets the Live member variable, typically called from the frmMain form
		/// and then updates the config.xml file.
		/// </summary>
		public void setLive(bool lIsLive)
		{
			lLive = lIsLive;
			setConfigFileValues();
		}

		/// <summary>
		/// setLibraryMonitor
		/// 
		/// Sets the Library Monitor member variable, typically called from the 
		/// frmMain form and then updates the config.xml file.
		/// </summary>
		public void setLibraryMonitor(bool lIsLibraryMonitor)
		{
			setLibraryMonitor(lIsLibraryMonitor, true);
		}

		/// <summary>
		/// setLibraryMonitor
		/// 
		/// Sets the Library Monitor member variable, typically called from the 
		/// frmMain form and then updates the config.xml file.
		/// </summary>
		public void setLibraryMonitor(bool lIsLibraryMonitor, bool lUpdate)
		{
			lLibraryMonitor = lIsLibraryMonitor;
			// Passing false changes only memory. The value reaches the file with the next write by
			// any setter, and is lost if getStatus or getError reloads first.
			if (lUpdate) 
			{
				setConfigFileValues();
			}
		}

		/// <summary>
		/// setScheduleMonitor
		/// 
		/// Sets the Schedule Monitor member variable, typically called from the 
		/// frmMain form and then updates the config.xml file.
		/// </summary>
		public void setScheduleMonitor(bool lIsScheduleMonitor)
		{
			setScheduleMonitor(lIsScheduleMonitor, true);
		}

		/// <summary>
		/// setScheduleMonitor
		/// 
		/// Sets the Schedule Monitor member variable, typically called from the 
		/// frmMain form and then updates the config.xml file.
		/// </summary>
		public void setScheduleMonitor(bool lIsScheduleMonitor, bool lUpdate)
		{
			lScheduleMonitor = lIsScheduleMonitor;
			// Same deferred write as setLibraryMonitor when lUpdate is false.
			if (lUpdate) 
			{
				setConfigFileValues();
			}
		}

        
		/// <summary>
		/// setDefaultProfile
		/// 
		/// Sets the Default Encoding Profile, and updates the config.xml file.
		/// </summary>
		public void setDefaultProfile(string sTheDefaultProfile)
		{
			setDefaultProfile(sTheDefaultProfile, true);
		}

		/// <summary>
		/// setDefaultProfile
		/// 
		/// Sets the Default Encoding Profile, and updates the config.xml file.
		/// </summary>
		public void setDefaultProfile(string sTheDefaultProfile, bool lUpdate)
		{
			sDefaultProfile = sTheDefaultProfile;
			// Same deferred write as setLibraryMonitor when lUpdate is false.
			if (lUpdate) 
			{
				setConfigFileValues();
			}
		}

		/// <summary>
		/// getStatus
		/// 
		/// Returns the VME's current status.
		/// </summary>
		public string getStatus()
		{
			// Rereads the whole file before returning, so every in-memory setting is replaced by
			// the stored one. This includes changes made with lUpdate false that were not written
			// yet.
			getConfigFileValues();
			return sStatus;
		}

		/// <summary>
		/// getError
		/// 
		/// Returns the VME's last error condition.
		/// </summary>
		public string getError()
		{
			// Same full reload as getStatus.
			getConfigFileValues();
			return sError;
		}

	}
}
