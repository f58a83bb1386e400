/*
 * Builds an in-memory DataSet of four related tables for a device's albums and photos.
 * DeviceAlbums is keyed by album_id, and DevicePhotos is keyed by photo_id and holds a native
 * object pointer and an image index. DevicePhotosToCopy is keyed by image index, and
 * DeviceAlbumsPhotos links album ids to photo ids. Clear empties the albums, links and photos
 * tables but leaves DevicePhotosToCopy untouched.
 */
using System;
using System.Data;

internal class PicsAidData : System.Data.DataSet
{ 
	public PicsAidData(){
		System.Data.DataTable table= null;
		System.Data.DataColumn column = null;
		System.Data.DataColumn[] PrimaryKeyDeviceAlbums = null;
		System.Data.DataColumn[] PrimaryKeyDevicePhotos = null;
		System.Data.DataColumn[] PrimaryKeyDevicePhotosToCopy = null;
		System.Data.DataColumn[] PrimaryKeyDeviceAlbumsPhotos = null;
		System.Data.DataColumn column2 = null;
		
		// complete turns true only after the last table is built, so if any Add throws, the
		// finally block disposes the half-built set before the exception leaves the constructor.
		bool complete = false;
		try{
			
			/* DeviceAlbums */
			table = this.Tables.Add("DeviceAlbums");
			column = table.Columns.Add("album_id",System.Type.GetType("System.Int64"));
			table.Columns.Add("name",System.Type.GetType("System.String"));
			PrimaryKeyDeviceAlbums = new DataColumn[1];
			PrimaryKeyDeviceAlbums[0] = column;
			table.PrimaryKey = PrimaryKeyDeviceAlbums;
			
			/* DevicePhotos */
			table = this.Tables.Add("DevicePhotos");
			column = table.Columns.Add("photo_id",System.Type.GetType("System.Int64"));
			table.Columns.Add("photo_obj",System.Type.GetType("System.IntPtr"));
			table.Columns.Add("photo_imageindex",System.Type.GetType("System.Int16"));
			PrimaryKeyDevicePhotos = new DataColumn[1];
			PrimaryKeyDevicePhotos[0] = column;
			table.PrimaryKey = PrimaryKeyDevicePhotos;
			
			/* DevicePhotosToCopy */
			table = this.Tables.Add("DevicePhotosToCopy");
			// Keyed by image index alone, so two rows with the same index can't both be queued.
			column = table.Columns.Add("photo_imageindex",System.Type.GetType("System.Int16"));
			PrimaryKeyDevicePhotosToCopy = new DataColumn[1];
			PrimaryKeyDevicePhotosToCopy[0] = column;
			table.PrimaryKey = PrimaryKeyDevicePhotosToCopy;
			
			/* DeviceAlbumsPhotos */
			table = this.Tables.Add("DeviceAlbumsPhotos");
			column = table.Columns.Add("album_id",System.Type.GetType("System.Int64"));
			column2 = table.Columns.Add("photo_id",System.Type.GetType("System.Int64"));
			// Composite key: a photo may sit in several albums, but adding the same album-photo
			// pair twice throws a ConstraintException.
			PrimaryKeyDeviceAlbumsPhotos = new DataColumn[2];
			PrimaryKeyDeviceAlbumsPhotos[0] = column;
			PrimaryKeyDeviceAlbumsPhotos[1] = column2;
			table.PrimaryKey = PrimaryKeyDeviceAlbumsPhotos;
			
			complete = true;
		}finally{
			 if(!complete){
				this.Dispose(true);
			}
		}
	}
	
	/// <summary>
	/// The new modifier hides DataSet.Clear rather than overriding it, so a caller holding a plain
	/// DataSet reference runs the base Clear instead.
	/// </summary>
	public new void Clear(){
		this.Tables["DeviceAlbums"].Clear();
		this.Tables["DeviceAlbumsPhotos"].Clear();
		this.Tables["DevicePhotos"].Clear();
	}
}
