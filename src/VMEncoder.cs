namespace VMEManagerx64
{
	using System;

	/// <summary>
	/// Wraps one encoder instance: it sets up a source group from a video file, picks a profile,
	/// archives to a file and optionally broadcasts over HTTP, and tracks its own start, pause and
	/// stop state alongside the encoder's run state.
	/// </summary>
	public class VMEncoder
	{	
		private const string sSTANDARDPROFILE = "Windows Media Video 8 for Broadband (NTSC, 1400 Kbps)";
		/// <summary>
		/// Our own state, kept apart from the encoder's RunState so that a stop we asked for can be
		/// told from one the encoder made by itself.
		/// </summary>
		public const int iSTARTED = 0;
		public const int iSTOPPED = 1;
		public const int iPAUSED = 2;
		private WMEncoderLib.WMEncoder oEncoder;
		private WMEncoderLib.WMEncoderApp oEncoderApp;
		private int iPort;
		private string sOutputFile;
		private string sInputFile;
		private bool lAutoStop;
		private string sError;
		private string sSelectedProfile;
		private int iState;
		private TimeSpan tsVideoDuration;	
		private int iCurrentPos;
		private int iStartPos;
		private string sProfileFile;
		private bool lLiveStream;
		private Logging oLog;
		private string sLogName;
		private bool lInScheduledProcess;

		/// <summary>
		/// Creates the encoder and listens to its state changes; every step is logged to the file
		/// sTheLogName.
		/// </summary>
		public VMEncoder(string sTheLogName)
		{
			this.sLogName = sTheLogName;
			this.oLog = new Logging();
			this.oEncoderApp = new WMEncoderLib.WMEncoderApp();
			this.oEncoder = this.oEncoderApp.Encoder;
			this.oEncoder.OnStateChange += new WMEncoderLib._IWMEncoderEvents_OnStateChangeEventHandler(this.stateChangedHandler);
			this.iState = VMEncoder.iSTOPPED;
			this.sProfileFile = "";
		}//end constructor

		public void showOrHideEncoder()
		{
			if(oEncoderApp.Visible)
			{
				oEncoderApp.Visible = false;
			}
			else
			{
				oEncoderApp.Visible = true;
			}
		}//end method

		public string getInputFile()
		{
			return this.sInputFile;
		}//end metho

		public string getOutputFile()
		{
			return this.sOutputFile;
		}//end metho

		public void setProfileFile(string sTheProfile)
		{
			this.sProfileFile = sTheProfile;
		}// end setProfileFile
		
		public void setPort(int iThePort)
		{
			this.iPort = iThePort;
		}// end setPort

		public void setLiveStream(bool lLive)
		{
			this.lLiveStream = lLive;
		}//end setLiveStream
		
		public string getError()
		{
			return this.sError;
		}//end getError

		public string getProfileName()
		{
			return this.sSelectedProfile;
		}//end getProfileName

		public string getProfileFile()
		{
			return this.sProfileFile;
		}//end getProfileFile
		
		public bool getLiveStream()
		{
			return this.lLiveStream;
		}//end getLiveStream

		public int getState()
		{
			return this.iState;
		}//end getState

		public bool getInScheduledProcess()
		{

			return this.lInScheduledProcess;
		}

		/// <summary>
		/// The result is in percent of the whole video: the start offset plus the progress of this
		/// run, over the duration. For example, a start of 30, a position of 15 and a duration of
		/// 90 seconds give 50. It returns 0 when stopped or when no duration is known.
		/// </summary>
		public int getPecentDone()
		{
			// find percentage
			double dPecentage;
			int iPercentage;
			if(this.iState == VMEncoder.iSTARTED && this.tsVideoDuration.TotalSeconds > 0)
			{
				// While running, the live position is read from the encoder statistics.
				dPecentage = ((this.iStartPos + this.getCurrentPosition()) / this.tsVideoDuration.TotalSeconds) * 100;
				iPercentage = (int) Math.Round(dPecentage, 0);
			}
			else if(this.iState == VMEncoder.iPAUSED && this.tsVideoDuration.TotalSeconds > 0)
			{
				// While paused the encoder is stopped, so the position saved at pause time is used
				// instead.
				dPecentage = ((this.iStartPos + this.iCurrentPos) / this.tsVideoDuration.TotalSeconds) * 100;
				iPercentage = (int) Math.Round(dPecentage, 0);
			}
			else
			{
				iPercentage = 0;
			}

			return  iPercentage;
		}//end getPecentDone

		public bool stopEncode()
		{
			this.sError = "";
			bool lTheResult = false;
			if(oEncoderApp != null && oEncoder != null)
			{
				try
				{
					// The state is set before Stop so that stateChangedHandler sees we are no
					// longer started and does not flag this as an automatic stop.
					this.iState = VMEncoder.iSTOPPED;
					// A second Stop is avoided when the encoder is already stopped or still
					// stopping.
					if(oEncoder.RunState != WMEncoderLib.WMENC_ENCODER_STATE.WMENC_ENCODER_STOPPED
						&& oEncoder.RunState != WMEncoderLib.WMENC_ENCODER_STATE.WMENC_ENCODER_STOPPING)
					{
						oEncoder.Stop();
					}//end if

					// STOPPING counts as success because the stop may finish after this call
					// returns.
					if(oEncoder.RunState == WMEncoderLib.WMENC_ENCODER_STATE.WMENC_ENCODER_STOPPED 
						|| oEncoder.RunState == WMEncoderLib.WMENC_ENCODER_STATE.WMENC_ENCODER_STOPPING)
					{
						// stoped
						lTheResult = true;
						// Both offsets are cleared so the next start or percentage is not measured
						// from this run.
						this.iStartPos = 0;
						this.iCurrentPos = 0;
						this.lInScheduledProcess = false;
						this.oLog.addToLog(this.sLogName, 4, "Encoder stopping.");
					}
					else
					{
						this.sError = "Windows Media Encoder Error: Could not stop encoding.";
						oLog.addToLog(this.sLogName, 2, sError);
					}//end if		
				}//end try
				catch(Exception exc)
				{
					this.sError = "Windows Media Encoder Error: " + exc.Message;
					oLog.addToLog(this.sLogName, 2, sError);
				}				
			}//end if
			else
			{
				this.sError = "VME Error: Encoder not ready.";
				oLog.addToLog(this.sLogName, 2, sError);
			}//end if
			return lTheResult;
		}//end stopEncode

		// ************************************************************************************************
		// find the stored profile if it is stored in WMP
		// ************************************************************************************************
		private WMEncoderLib.WMEncProfile2 getStoredProfile(string sProfileName, WMEncoderLib.IWMEncProfileCollection ocProfiles)
		{
			// A match on the requested name ends the loop at once, so the standard profile is only
			// captured if it comes earlier in the list or there is no match. The result is null
			// when neither name is present.
			WMEncoderLib.WMEncProfile2 ocPro = null;
			WMEncoderLib.WMEncProfile2 ocStandard = null;
			for(int i = 0; i < ocProfiles.Count; i++)
			{
				// check it is profile required
				if(ocProfiles.Item(i).Name.ToLower().Equals(sProfileName.ToLower()))
				{
					ocPro = new WMEncoderLib.WMEncProfile2Class();
					ocPro.LoadFromIWMProfile(ocProfiles.Item(i));
					break;
				}//end if
				
				// check if it is the standard profile
				if(ocProfiles.Item(i).Name.ToLower().Equals(VMEncoder.sSTANDARDPROFILE.ToLower()))
				{
					ocStandard = new WMEncoderLib.WMEncProfile2Class();
					ocStandard.LoadFromIWMProfile(ocProfiles.Item(i));
				}//end if
			}//end for

			// check if the profile name existed
			if(ocPro == null)
			{
				return ocStandard;
			}//end if
			else
			{
				return ocPro;
			}//end if
		}//end getStoredProfile
		
		// ************************************************************************************************
		// find the profile from file or if not found return the stored one
		// ************************************************************************************************
		private WMEncoderLib.IWMEncProfile2 getProfile(string sProfileName, string sProPath, WMEncoderLib.IWMEncProfileCollection ocProfiles)
		{
			WMEncoderLib.IWMEncProfile2 ocPro = null;
			WMEncoderLib.IWMEncProfile ocStoredPro;
			
			// An empty path, or a path to a file that does not exist, falls back to the encoder's
			// built-in profiles.
			if(sProPath.Length > 0)
			{
				// use profile if avalible
				System.IO.FileInfo oFile = new System.IO.FileInfo(sProPath);

				// check when output file is present if not load it from the input file
				if(oFile.Exists)
				{
					oLog.addToLog(this.sLogName, 4, "File" + sProPath + " found.");
					ocPro = new WMEncoderLib.WMEncProfile2Class();
					ocPro.LoadFromFile(sProPath);
				}//end if
				else
				{
					// find and return source profile
					oLog.addToLog(this.sLogName, 4, "File " + sProPath + " not found therefore use default:");
					// Reading Name here throws if no stored profile matched; the caller catches
					// that as a profile error.
					ocStoredPro = this.getStoredProfile(sProfileName, ocProfiles);
					oLog.addToLog(this.sLogName, 4, "Profile selected:" + ocStoredPro.Name);
					ocPro = (WMEncoderLib.IWMEncProfile2) ocStoredPro;
					oLog.addToLog(this.sLogName, 4, "Profile selected:" + ocPro.Name);
				}//end if

			}//end if 
			else
			{
				oLog.addToLog(this.sLogName, 4, "No path thus find profile.");
				// find and return source profile
				ocStoredPro = this.getStoredProfile(sProfileName, ocProfiles);
				oLog.addToLog(this.sLogName, 4, "Profile selected:" + ocStoredPro.Name);
				ocPro = (WMEncoderLib.IWMEncProfile2) ocStoredPro;
				oLog.addToLog(this.sLogName, 4, "Profile selected:" + ocPro.Name);			
			}//end if
			
			return ocPro;
		}//end getProfile

		// ************************************************************************************************
		// setup profiles and video information
		// ************************************************************************************************
		private WMEncoderLib.IWMEncProfile setUpProfile(WMEncoderLib.WMEncoder oTheEncoder, string sFileName, string sProPath)
		{
	
			// add to the encorder and get profiles and details
			WMPLib.IWMPMedia oVideoDetails;
			WMPLib.WindowsMediaPlayer wmpPlay;
			WMEncoderLib.IWMEncProfile ocProfile = null;
			// The player is used only to read the media duration, which the start offset and
			// percentage rely on.
			wmpPlay = new WMPLib.WindowsMediaPlayer();
			try 
			{
				oVideoDetails = wmpPlay.newMedia(sFileName);
				wmpPlay.currentMedia = oVideoDetails;
				try 
				{
					// Polling gives up after 100 tries of 100 ms, about ten seconds. DoEvents
					// pumps messages so that the player can move to the open state on this thread.
					int iTries = 100;
					while(wmpPlay.openState != WMPLib.WMPOpenState.wmposMediaOpen)
					{
						if(iTries == 0)
						{
							this.sError = "Windows Media Player Error: Could not open media.";
							oLog.addToLog(this.sLogName, 2, sError);
							break;
						}
						System.Threading.Thread.Sleep(100);
						System.Windows.Forms.Application.DoEvents();
						iTries--;
					}//end while
					// The duration is read even after a timeout, so it may be zero. A zero
					// duration makes setStartTime reject any offset.
					this.tsVideoDuration = TimeSpan.FromSeconds(oVideoDetails.duration);
				}//end try
				finally 
				{
					// The player is stopped, closed and released in all cases so that the media
					// file is not left held open.
					wmpPlay.controls.stop();
					wmpPlay.close();
					wmpPlay.close();
					System.Runtime.InteropServices.Marshal.ReleaseComObject(wmpPlay);
					GC.Collect();
				}//end finally
			}//end try
			catch(Exception exc)
			{
				this.sError = "Windows Media Player Error: " + exc.Message;
				oLog.addToLog(this.sLogName, 2, sError);
			}			
			
			// Errors from the player are only logged. A profile is still chosen, so encoding can
			// go ahead without a known duration.
			if(sProPath.Length > 0)
			{
				ocProfile = this.getProfile("User Defined", sProPath, oTheEncoder.ProfileCollection);
			}//end if
			else
			{
				ocProfile = this.getProfile(sSTANDARDPROFILE, "", oTheEncoder.ProfileCollection);
			}//end if
			
			return ocProfile;
		}//end setUpProfile

		// callback for when encorder changes state
		private void stateChangedHandler ( WMEncoderLib.WMENC_ENCODER_STATE  iTheState) 
		{
			if(oEncoderApp != null && oEncoder != null)
			{
				// encoder has stoped automatically
				try 
				{
					oLog.addToLog(this.sLogName, 4, "State Changed (" + iTheState + ")");
					// Only a stop while we think we are started counts as automatic. stopEncode
					// and pauseUnpause change iState first to avoid tripping this.
					if(this.iState == VMEncoder.iSTARTED 
						&& iTheState == WMEncoderLib.WMENC_ENCODER_STATE.WMENC_ENCODER_STOPPED)
					{
						oLog.addToLog(this.sLogName, 4, "Encoder stoped automatically.");
						this.lAutoStop = true;
					}//end if
				}//end try
				catch(Exception exc)
				{
					this.sError = "Windows Media Encoder Error: " + exc.Message;
					oLog.addToLog(this.sLogName, 2, sError);
				}	
			}//end if
		}//end stateChangedHandler

		public bool hasAutoStopped()
		{
			return this.lAutoStop;
		}//end hasAutoStopped

		// ************************************************************************************************
		// start encording
		// ************************************************************************************************
		public bool startEncode(string sVideoFile, double nPositionPercentage, int iThePort, string sTheOutput, bool lIsLiveStream, bool lIsScheduled)
		{
			WMEncoderLib.IWMEncSourceGroupCollection ocLibInfo;
			WMEncoderLib.IWMEncBroadcast ocBroadInfo;
			WMEncoderLib.IWMEncSourceGroup ocSrcGp;
			WMEncoderLib.IWMEncSource ocDataSource;
			WMEncoderLib.IWMEncVideoSource2 ocVideoSource;

			// reset the return vale to say it has failed to start
			bool lTheResult = false;
			this.sError = "";

			if(oEncoderApp != null && oEncoder != null)
			{
				this.iPort = iThePort;
				this.sInputFile = sVideoFile;
				this.sOutputFile = sTheOutput;
				this.lLiveStream = lIsLiveStream;
				try
				{
					// A new job is set up only from the stopped state. Reset clears the source
					// groups of the previous job before "SG_1" is added again.
					if(oEncoder.RunState == WMEncoderLib.WMENC_ENCODER_STATE.WMENC_ENCODER_STOPPED)
					{
						
						// stop any running instlations 
						oEncoder.Reset();
						// get source group
						ocLibInfo = oEncoder.SourceGroupCollection;
						// setStartTime looks up this group by the name "SG_1", so the two must
						// match.
						ocSrcGp = ocLibInfo.Add("SG_1");
						ocDataSource = ocSrcGp.AddSource(WMEncoderLib.WMENC_SOURCE_TYPE.WMENC_AUDIO);
						ocVideoSource = (WMEncoderLib.IWMEncVideoSource2) ocSrcGp.AddSource(WMEncoderLib.WMENC_SOURCE_TYPE.WMENC_VIDEO);
						
						// set video
						ocDataSource.SetInput(sVideoFile, "", "");
						ocVideoSource.SetInput(sVideoFile, "", "");
						
						// find out video details for profiles
						try
						{
							WMEncoderLib.IWMEncProfile ocPro = this.setUpProfile(oEncoder, sVideoFile, this.sProfileFile);
							if(ocPro != null)
							{
								ocSrcGp.Profile = ocPro;
								this.sSelectedProfile = ocSrcGp.Profile.Name;
								
								try 
								{
									if(this.lLiveStream)
									{
										// broadcast
										ocBroadInfo = oEncoder.Broadcast;
										ocBroadInfo.set_PortNumber(WMEncoderLib.WMENC_BROADCAST_PROTOCOL.WMENC_PROTOCOL_HTTP, iPort);
										this.oLog.addToLog(this.sLogName, 4, "Broadcasting on port = " + iPort);
									}//end if

									// file
									this.oLog.addToLog(this.sLogName, 4, "Output = " + sTheOutput);
									this.oLog.addToLog(this.sLogName, 4, oEncoder.Broadcast.get_PortNumber(WMEncoderLib.WMENC_BROADCAST_PROTOCOL.WMENC_PROTOCOL_HTTP).ToString());
									// The output is always archived to a file, even when it is
									// also broadcast live.
									oEncoder.EnableAutoArchive = true;
									WMEncoderLib.IWMEncFile ocFileInfo = oEncoder.File;
									ocFileInfo.LocalFileName = this.sOutputFile;
									
									// start encoding
									oEncoder.AutoIndex = true;
									oEncoder.AutoStop = true;
									// The flag is cleared before starting so that a stale
									// automatic stop from an earlier run is not reported.
									this.lAutoStop = false;
									if(nPositionPercentage > 0)
									{
										// The percentage is turned into whole seconds. For
										// example, 25% of 200 seconds gives 50. This must run
										// before PrepareToEncode while the encoder is still
										// stopped, because setStartTime does nothing in any other
										// state.
										setStartTime(Convert.ToInt32(Math.Round(tsVideoDuration.TotalSeconds * (nPositionPercentage / 100), 0, MidpointRounding.AwayFromZero)));
									}//end if
									oEncoder.PrepareToEncode(true);
									oEncoder.Start();

									// A non-zero ErrorState, or a run state other than running or
									// starting, is turned into an exception so that it ends up in
									// sError.
									if(oEncoder.ErrorState == 0)
									{
										if(oEncoder.RunState == WMEncoderLib.WMENC_ENCODER_STATE.WMENC_ENCODER_RUNNING
											|| oEncoder.RunState == WMEncoderLib.WMENC_ENCODER_STATE.WMENC_ENCODER_STARTING)
										{
											// started
											this.iState = VMEncoder.iSTARTED;
											lTheResult = true;
											this.lInScheduledProcess = lIsScheduled;
											this.oLog.addToLog(this.sLogName, 4, "Encoder starting");
										}
										else
										{
											this.oLog.addToLog(this.sLogName, 4, oEncoder.RunState.ToString());
											throw new Exception("Could not start encoder");
										}//end if
									}
									else
									{
										throw new Exception("Encoder threw exception " + oEncoder.ErrorState);
									}//end if
								}
								catch(Exception exc)
								{
									this.sError = "Windows Media Encoder Error: "  + exc.Message;
									oLog.addToLog(this.sLogName, 2, sError);
								}
							}//end if
							else
							{
								// could not find ro create profile
								this.sError = "VME Error: Could not obtain profile.";
								oLog.addToLog(this.sLogName, 2, sError);
							}//end if
						}
						catch(Exception exc)
						{
							this.sError = "Profile Error: "  + exc.Message;
							oLog.addToLog(this.sLogName, 2, sError);
						}
					}
					else
					{
						// encoder in use
						this.sError = "VME Error: Encoder is busy (" + oEncoder.RunState + ").";
						oLog.addToLog(this.sLogName, 2, sError);
					}//end if
				}//end try
				catch(Exception exc)
				{
					this.sError = "VME Error: "  + exc.Message;
					oLog.addToLog(this.sLogName, 2, sError);
				}
			}//end if
			else
			{
				this.sError = "VME Error: Encoder not ready.";
				oLog.addToLog(this.sLogName, 2, sError);
			}//end if


			return lTheResult;
		}//end startEncode
		
		// ************************************************************************************************
		// Pausing and unpausing has been aproached by stoping the encoder then setting the start po
		// ************************************************************************************************
		public bool pauseUnpause()
		{
			bool lTheResult = false;

			this.sError = "";
			if(this.oEncoderApp != null && this.oEncoder != null)
			{
				// if stopping
				try
				{
					if(oEncoder.RunState == WMEncoderLib.WMENC_ENCODER_STATE.WMENC_ENCODER_RUNNING)
					{
						// The state is set to paused before Stop so that the state callback does
						// not treat the stop as automatic.
						this.iState = VMEncoder.iPAUSED;
						oEncoder.Stop();
						// The position is read after Stop so that it holds the last encoded point.
						this.iCurrentPos = this.getCurrentPosition();
						lTheResult = true;
						this.lInScheduledProcess = false;
						oLog.addToLog(this.sLogName, 4, "Encoder pausing");
					}
					else if(oEncoder.RunState == WMEncoderLib.WMENC_ENCODER_STATE.WMENC_ENCODER_STOPPED)
					{
						// The offsets add up over several pauses. For example, a start of 50 plus
						// a pause at 20 resumes at 70, and then the run position is reset to 0.
						this.setStartTime(this.iStartPos + this.iCurrentPos);
						this.iCurrentPos = 0;
						oEncoder.PrepareToEncode(true);
						oEncoder.Start();
						this.iState = VMEncoder.iSTARTED;
						lTheResult = true;
						this.lInScheduledProcess = false;
						this.oLog.addToLog(this.sLogName, 4, "Encoder unpausing");
					} else 
					{
						this.sError = "VME Error: Encoder is not in the correct state to be paused (" + oEncoder.RunState + ").";
						oLog.addToLog(this.sLogName, 2, sError);
					}//end if
				}
				catch(Exception exc)
				{
					this.sError = exc.Message;
					oLog.addToLog(this.sLogName, 2, sError);
				}
			}//end if
			return lTheResult;
		}//end pauseUnpause
		
		private int getCurrentPosition()
		{
			if(oEncoderApp != null && oEncoder != null)
			{
				// The encoder statistic is scaled by 10 and rounded to a whole number.
				return Convert.ToInt32(Math.Round(oEncoder.Statistics.EncodingTime * 10));
			}
			else
			{
				return 0;
			}
		}//end getCurrentPostion
		
		// ************************************************************************************************
		// use to set the start time of the encoding
		// ************************************************************************************************
		private bool setStartTime(int iSeconds)
		{
			WMEncoderLib.IWMEncSourceGroup ocSrcGp;
			WMEncoderLib.IWMEncSource ocDataSource;
			WMEncoderLib.IWMEncVideoSource2 ocVideoSource;
			
			bool lTheResult = false;		

			if(oEncoderApp != null && oEncoder != null)
			{
				try
				{
					if(oEncoder.RunState == WMEncoderLib.WMENC_ENCODER_STATE.WMENC_ENCODER_STOPPED)
					{
						// Zero or negative offsets, and any offset when no duration is known, are
						// rejected. An offset past the end is logged as an error.
						if(iSeconds > 0 && this.tsVideoDuration.TotalSeconds > 0)
						{
							if(this.tsVideoDuration.TotalSeconds < iSeconds)
							{
								this.sError = "VME Error: Duration less than time.";
								oLog.addToLog(this.sLogName, 2, sError);
							}
							else 
							{
								// Seconds are multiplied by 1000 for MarkIn. For example, 50 gives
								// 50000.
								int iMillisecondsToStart =  iSeconds * 1000;

								ocSrcGp = oEncoder.SourceGroupCollection.Item("SG_1");
								// Every audio and video source in the group gets the same mark-in
								// so that they stay in sync.
								for(short i=0; i < ocSrcGp.get_SourceCount(WMEncoderLib.WMENC_SOURCE_TYPE.WMENC_AUDIO); i++)
								{
									ocDataSource = ocSrcGp.get_Source(WMEncoderLib.WMENC_SOURCE_TYPE.WMENC_AUDIO, i);
									ocDataSource.MarkIn = iMillisecondsToStart;
								}//end for
								for(short i=0; i < ocSrcGp.get_SourceCount(WMEncoderLib.WMENC_SOURCE_TYPE.WMENC_VIDEO); i++)
								{
									ocVideoSource = (WMEncoderLib.IWMEncVideoSource2) ocSrcGp.get_Source(WMEncoderLib.WMENC_SOURCE_TYPE.WMENC_VIDEO, i);
									ocVideoSource.MarkIn = iMillisecondsToStart;
								}//end for
								// The start position is only stored once the mark-in has been
								// applied.
								this.iStartPos = iSeconds;
							}//end if
						}//end if
						else
						{
							this.sError = "The start time was either below 0 or no duration of the video could be found.";
							oLog.addToLog(this.sLogName, 2, sError);
						}//end if
					}//end if
				}
				catch(Exception exc)
				{
					this.sError = exc.Message;
					oLog.addToLog(this.sLogName, 2, sError);
				}
			}//end if
			// lTheResult is never set to true here; callers look at sError instead.
			return lTheResult;
		}//end setStartTime
		
		// ************************************************************************************************
		// use to close down encoder and dispose of any resources
		// ************************************************************************************************
		public void close()
		{
			if(oEncoderApp != null && oEncoder != null)
			{
				// Closing is refused while the encoder is running, so the encoding in progress is
				// left alone.
				if(oEncoder.RunState == WMEncoderLib.WMENC_ENCODER_STATE.WMENC_ENCODER_STOPPED)
				{
					oEncoder.Reset();
					// Only the application reference is cleared. Once it is null, every other
					// method reports the encoder as not ready.
					oEncoderApp = null;
					System.GC.Collect();
				}
				else
				{
					this.oLog.addToLog(this.sLogName, 3, "Could not close encoder as it is in use.");
				}//end if
			}
			else
			{
				this.oLog.addToLog(this.sLogName, 3, "Encoder already closed.");
			}//end if
		}//end close
	}
}
