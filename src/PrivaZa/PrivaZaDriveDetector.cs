/*
 * Turns WM_DEVICECHANGE messages handed in from a form's message loop into drive state. When a
 * volume arrives, it records the volume's drive letter and sets status to 1. When a volume's
 * removal completes, it records the letter and sets status to 0. WndProc returns true only in
 * these two cases, which tells the caller to read currentDrive and status.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

/* API STRUCTURES */
[StructLayout(LayoutKind.Sequential)]
internal class DEV_BROADCAST_VOLUME {
    public int dbcv_size;
	public int dbcv_devicetype;
	public int dbcv_reserved;
	public int dbcv_unitmask;
}	

namespace PrivaZa
{
	internal class PrivaZaDriveDetector
	{
		/* API CONSTANTS */		
		private const int WM_DEVICECHANGE = 0x219;
		private const int DBT_CONFIGCHANGED = 0x18;
		private const int DBT_DEVICEARRIVAL = 0x8000;
		private const int DBT_DEVICEQUERYREMOVE = 0x8001;
		private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
		private const int DBT_DEVTYP_VOLUME = 0x00000002;
		
		/* CLASS VARIABLES */
		public string currentDrive;
		public int status;
		
		/* CLASS METHODS */
		public PrivaZaDriveDetector(){
			this.status = 0;
		}
		
		public bool WndProc(ref Message m){
			int devType;
			DEV_BROADCAST_VOLUME dbv = null;
			
			if (m.Msg == WM_DEVICECHANGE)
			{
				switch (m.WParam.ToInt32())
				{
					case DBT_DEVICEARRIVAL:
						// Offset 4 skips dbcv_size to read the device type, before LParam is
						// copied as a volume structure.
						devType = Marshal.ReadInt32(m.LParam, 4);
						if (devType == DBT_DEVTYP_VOLUME)
						{
							dbv = (DEV_BROADCAST_VOLUME)Marshal.PtrToStructure(m.LParam, typeof(DEV_BROADCAST_VOLUME));
							this.currentDrive = this.DriveMaskToLetter(dbv.dbcv_unitmask);
							this.status = 1;
							return true;
						}
						break;
					// Query-remove reads the type but changes no state and returns false.
					case DBT_DEVICEQUERYREMOVE:
						devType = Marshal.ReadInt32(m.LParam, 4);
						break;
					case DBT_DEVICEREMOVECOMPLETE:
						devType = Marshal.ReadInt32(m.LParam, 4);
						if (devType == DBT_DEVTYP_VOLUME)
						{
							dbv = (DEV_BROADCAST_VOLUME)Marshal.PtrToStructure(m.LParam, typeof(DEV_BROADCAST_VOLUME));
							this.currentDrive = this.DriveMaskToLetter(dbv.dbcv_unitmask);
							this.status = 0;
							return true;
						}
						break;
				}
			}
			return false;
		}
	
		/* Returns the letter mapped to the drive mask */
		private string DriveMaskToLetter(int mask)
		{
			int i;
			int cnt = 0;
			string letter = null;
			string drives = null;
			
			drives = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
			// Counts halvings to find the highest set bit. For mask 0x10, i runs 8,4,2,1,0, so cnt
			// is 4, giving "E". A mask of 0 or 1 gives "A", and a cnt of 26 or more gives "?".
			for (i = mask / 2; i != 0; ++cnt){
				i = i / 2;
			}
			if (cnt < drives.Length){
				letter = drives.Substring(cnt, 1);
			}else{
				letter = "?";
			}
			return letter;
		}
	}
}
