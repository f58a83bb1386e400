using System;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Net.Sockets;

namespace PrivaZa
{
	internal class PrivaZaErrorLog : System.Data.DataSet
	{	
		public System.Data.DataTable errors;
		public System.String	errorsFilePath;
		// The logs server's address, which sendLog posts to.
		public System.String	logsServerUrl = "http://www.errorlogs.example/support/logs_reports.php";

		public PrivaZaErrorLog()
		{					
			System.String logsFolderPath = null;
			bool complete = false;
			
			try{
				this.DataSetName = "PrivaZa";
				this.errors = this.Tables.Add("error");
				
				this.errors.Columns.Add("id",System.Type.GetType("System.String"));
				this.errors.Columns.Add("code",System.Type.GetType("System.Int16"));
				this.errors.Columns.Add("date",System.Type.GetType("System.String"));
				this.errors.Columns.Add("title",System.Type.GetType("System.String"));
				this.errors.Columns.Add("user_error_message",System.Type.GetType("System.String"));
				this.errors.Columns.Add("system_error",System.Type.GetType("System.String"));
				this.errors.Columns.Add("system_specs",System.Type.GetType("System.String"));
				
				logsFolderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData)+"\\PicsAid\\logs";
				if(System.IO.Directory.Exists(logsFolderPath)==false){
					System.IO.Directory.CreateDirectory(logsFolderPath);
				}
				// One log file per day, e.g. error_5-3-2024.xml; day and month have no zero
				// padding.
				this.errorsFilePath = logsFolderPath+"\\error_"+DateTime.Now.Day+"-"+DateTime.Now.Month+"-"+DateTime.Now.Year+".xml";
				
				complete = true;
			}finally{
				if(!complete){
					this.Dispose(true);
				}
			}
		}
		
		public void writeLog(System.String title,System.String userErrorMsg,
						System.String systemError,System.String systemSpecs){
						
			System.Data.DataRow row = null;
			
			// The file is the record of the day's errors: the table is emptied and reloaded from
			// it, so earlier entries survive and the whole file is rewritten with the new row
			// appended.
			this.errors.Clear();
			try{
				if(System.IO.File.Exists(this.errorsFilePath)==true){
					// A file that can't be read is ignored, and the new row is then added to an
					// empty table, so the write drops the earlier entries.
					// Read from a stream, so the path is taken as a file's name and not as an address.
					using(System.IO.StreamReader reader = new System.IO.StreamReader(this.errorsFilePath)){
						this.ReadXml(reader,System.Data.XmlReadMode.IgnoreSchema);
					}
					// ReadXml may give a new "error" table, so the field is fetched again by name.
					this.errors = this.Tables["error"];
				}
			}catch(System.Exception){}			
			
			row = this.errors.NewRow();
			row["id"] = Guid.NewGuid().ToString().ToUpper();
			row["code"] = 0;
			// Unpadded date, e.g. 2024-3-5 9:7:2.
			row["date"] = DateTime.Now.Year+"-"+DateTime.Now.Month+"-"+DateTime.Now.Day+" "+DateTime.Now.Hour+":"+DateTime.Now.Minute+":"+DateTime.Now.Second;
			row["title"] = title;
			row["user_error_message"] = userErrorMsg;
			row["system_error"] = systemError;
			row["system_specs"] = systemSpecs;
			
			this.errors.Rows.Add(row);
			
			this.WriteXml(this.errorsFilePath,System.Data.XmlWriteMode.IgnoreSchema);
		}
		
		public void sendLog(System.String productName,System.String productVersion,System.String userEMail){
			System.String parameters = null;
			System.Xml.XmlDocument doc = null;
			System.Xml.XmlNode node = null;  
						
			try{
				/* If no logs, return */
				if(System.IO.File.Exists(this.errorsFilePath)==false){
					return;
				}
				
				/* Create parameters: the XML is the form's xmlData field, URL-encoded when posted,
				   since its entities hold '&' */
				parameters = "";
				/* Set XML Header */
				parameters = parameters+'<'+'?'+"xml version=\"1.0\" encoding=\"UTF-8\""+'?'+'>';
				/* Set Root */
				parameters = parameters+"<PrivaZa>";
				/* Set product */
				parameters = parameters+"<product>"+productName+"</product>";
				/* Set version */
				parameters = parameters+"<version>"+productVersion+"</version>";
				/* Set OS */
				parameters = parameters+"<sys>win</sys>";
				/* Set email */
				parameters = parameters+"<email>"+userEMail+"</email>";
				/* Set log Data */
				parameters = parameters+"<errors>";
				doc = new System.Xml.XmlDocument();
				doc.XmlResolver = null; 
				using(System.IO.StreamReader reader = new System.IO.StreamReader(this.errorsFilePath)){
					doc.Load(reader);
				}
                node = doc.SelectSingleNode("//PrivaZa");
				// The log's root is the DataSet name "PrivaZa"; its inner XML, the list of error
				// rows, goes inside <errors>.
				parameters = parameters+node.InnerXml;
				parameters = parameters+"</errors>";
				/* Close root */
				parameters = parameters+"</PrivaZa>";
				
				// A TCP connect to the logs server's host and port is tried first; if it fails the
				// send is skipped without notice.
				if(this.isInternetConnectionAvailable()==true){
					this.httpPost(this.logsServerUrl,"xmlData="+System.Uri.EscapeDataString(parameters));
				}
				
			}catch(System.Exception){
			}
		}
		
		public System.Boolean isInternetConnectionAvailable(){
			TcpClient client = null;
			
			try{
				System.Uri server = new System.Uri(this.logsServerUrl);
				client = new TcpClient(server.Host, server.Port);
				client.Close();
				return true;
			}catch(Exception){
				return false;
			}
		}
		
		public System.String httpPost(string url, string parameters){
            System.Net.WebRequest req = null;
            Stream postStream = null;
			byte[] data = null;
			
			req = System.Net.WebRequest.Create(url); 
            req.ContentType = "application/x-www-form-urlencoded"; 
            req.Method = "POST";
			// Text is encoded as ASCII first, so non-ASCII characters are already '?' before the
			// conversion to UTF-8.
			data=System.Text.Encoding.Convert (System.Text.Encoding.Default, System.Text.Encoding.UTF8, System.Text.Encoding.ASCII.GetBytes(parameters));
			try{
				req.ContentLength = data.Length;
				postStream = req.GetRequestStream();
				postStream.Write(data, 0, data.Length);
			}catch(System.Net.WebException){
							
			}finally{
				if(postStream!=null){
					postStream.Close();
				}
			}
			
			try{
				System.Net.WebResponse response = req.GetResponse();
				if(response==null){
					return null;
				}
				
				System.IO.StreamReader sr = new System.IO.StreamReader(response.GetResponseStream());
				
				try{
					return sr.ReadToEnd().Trim();
				}finally{
					sr.Close();
					response.Close();
				}
			}catch(System.Net.WebException){
			}
			return null;            
        }
	}
	
}
