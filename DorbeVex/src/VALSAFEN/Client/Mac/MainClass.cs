/*
 * Starts the app: initializes AppKit, makes sure the working folder exists, bootstraps, then takes
 * an exclusive lock on a marker file to choose its role. The process that gets the lock opens the
 * receiving port, starts network monitoring and runs the AppKit loop. Without the lock, a
 * scheduled launch sends a Kickstart message carrying the user name to the running instance, then
 * returns.
 */
using System;
using AppKit;
using VALSAFEN.Client.Core;
using VALSAFEN.Client.Mac.Native;
using DorbeVex.Client.Mac;
using Communication = VALSAFEN.Client.Mac.Communication;

namespace VALSAFEN.Client.Mac
{
	class MainClass
	{
		static void Main (string[] args)
		{
		    try
            {
				NSApplication.Init ();
				
				string singleInstanceFilePath = System.IO.Path.Combine(ThisApp.AppWorkingFolder, ".single_instance");
                bool isRunning = false;
 
				// The folder must exist before the marker file is created inside it.
				if (!System.IO.Directory.Exists(ThisApp.AppWorkingFolder))
				{
					System.IO.Directory.CreateDirectory(ThisApp.AppWorkingFolder);
				}
				
				ThisApp.Bootstrap(args);
				
				
				System.IO.File.Create(singleInstanceFilePath);
				if (NativeHelper.TakeExclusiveLockOnPath(singleInstanceFilePath))
				{
					Communication.Receiver.OpenPort();
					
                    isRunning = true;                         
                }
                else if (ThisApp.IsScheduled)
				{
					Communication.Sender.OpenPort();
					Communication.Sender.SendMessage((int)Communication.RecieverMessageKind.Kickstart, ThisApp.Arguments.UserName);
				}
				
                // Only the process that got the lock reaches the run loop; any other process
                // returns from Main here.
                if (isRunning)
                {
                    NetworkStatusMonitor.Run();
                    NSApplication.Main (new string[0]);
                }
			}
            catch (Exception e)
            {
                // Any exception from startup or the run loop is logged as fatal, and the process
                // then ends.
                Context.I.LogManager.GetLog<MainClass>().Fatal(e);
            }
		}
	}
}
