namespace PrivaZa
{
	using System;
	using System.Data;
		
	/// <summary>
	/// Settings live in the first row of "AppSettings"; "AppDefaultSettings" supplies defaults and
	/// must get its columns from setDefaultSetting before loadSettings runs.
	/// </summary>
	public class PrivaZaAppSettings : System.Data.DataSet
	{

		public System.Data.DataTable settings;		
		public System.Data.DataTable defaultSettings;		
		public System.String settingsFilePath;
		
		/// <summary>
		/// Constructor
		/// </summary>
		public PrivaZaAppSettings()
		{
			// If a table add throws, the finally block disposes the half-built DataSet before the
			// exception leaves the constructor.
			bool complete = false;
			try{
				this.DataSetName = "PrivaZa";
				this.settings = this.Tables.Add("AppSettings");			
				this.defaultSettings = this.Tables.Add("AppDefaultSettings");			
				complete = true;
			}finally{
				if(!complete){
					this.Dispose(true);
				}
			}
		}
		
		public bool loadSettings(){
			try{
				/* Load default settings */
				// Copies the default table's columns with their names and types into the settings
				// table, so every default key can be read and written.
				foreach(System.Data.DataColumn cd in this.defaultSettings.Columns){
					this.settings.Columns.Add(cd.ColumnName,cd.DataType);
				}
				/* Load settings */
				if(System.IO.File.Exists(this.settingsFilePath)==true){
					this.settings.Clear();
					// Read from a stream, so the path is taken as a file's name and not as an address
					// (Mono turns the backslashes of an address into slashes).
					using(System.IO.StreamReader reader = new System.IO.StreamReader(this.settingsFilePath)){
						this.settings.ReadXml(reader);
					}
					foreach(System.Data.DataColumn c in this.settings.Columns){
						// A column missing from the XML file reads back as DBNull and is filled
						// from the defaults, so files written before a default existed still load.
						if(System.Convert.IsDBNull(this.getSetting(c.ColumnName))==true){
							this.setSetting(c.ColumnName,this.getDefaultSetting(c.ColumnName));
						}
					}
					return true;
				}
				/* Load default settings */
				else{
					foreach(System.Data.DataColumn c in this.settings.Columns){
						// With no file yet, every column takes its default, and each setSetting
						// call writes the file again.
						this.setSetting(c.ColumnName,this.getDefaultSetting(c.ColumnName));
					}
					return true;
				}
			}catch(System.Exception){
				// Any failure deletes the settings file so the next load starts from defaults; a
				// failed delete is ignored and false is returned.
				try{
					System.IO.File.Delete(this.settingsFilePath);
				}catch(System.Exception){
					
				}
				return false;
			}
		}
		
		public void saveSettings(){
			this.settings.WriteXml(this.settingsFilePath,System.Data.XmlWriteMode.IgnoreSchema);
		}
		
		/// <summary>
		/// Returns null while the table has no rows; a key with no column throws.
		/// </summary>
		public object getSetting(string key){
			System.Data.DataRow row = null;
			
			if(this.settings.Rows.Count>0){
				row = this.settings.Rows[0];
				return row[key];				
			}else{
				return null;
			}
		}
		
		public object getDefaultSetting(string key){
			System.Data.DataRow row = null;
			
			if(this.defaultSettings.Rows.Count>0){
				row = this.defaultSettings.Rows[0];
				return row[key];				
			}else{
				return null;
			}
		}
		
		/// <summary>
		/// Set a setting
		/// </summary>
		/// <param name="key">Setting identifier</param>
		/// <param name="value">Setting value</param>
		public void setSetting(string key,object value){
			System.Data.DataRow row = null;
			
			// The first call creates the single row; later calls update it in place.
			if(this.settings.Rows.Count==0){
				row = this.settings.NewRow();
				row[key] = value;
				this.settings.Rows.Add(row);
			}else{
				row = this.settings.Rows[0];
				row[key] = value;
			}
			// Every change is written to disk at once, so n settings in a row mean n file writes.
			this.saveSettings();
		}
		
		/// <summary>
		/// Set default setting
		/// </summary>
		/// <param name="key">Setting identifier</param>
		/// <param name="value">Setting value</param>
		public void setDefaultSetting(string key,object value){
			System.Data.DataRow row = null;
			
			// A key with no column yet gets one, typed from its value.
			if(this.defaultSettings.Columns.Contains(key)==false){
				this.defaultSettings.Columns.Add(key,value.GetType());
			}
			if(this.defaultSettings.Rows.Count==0){
				row = this.defaultSettings.NewRow();
				row[key] = value;
				this.defaultSettings.Rows.Add(row);
			}else{
				row = this.defaultSettings.Rows[0];
				row[key] = value;
			}
		}
		
		
	}
}
