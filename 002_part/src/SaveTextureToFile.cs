/*
 * Saves a texture's PNG data to a file under a folder that depends on editor or player, then
 * records its version and size in PlayerPrefs.
 */
using UnityEngine;
using System.IO;
using System;
using System.Text;

[System.Serializable]
public class SaveTextureToFile : MonoBehaviour {
    
	public	static	string	GetFilePath() {
		
			string	_filePath	=	string.Empty;
		
						if( Application.isEditor )
							_filePath	=	Application.dataPath + "/Resources/Download/";
						else
							_filePath	=	Application.persistentDataPath + "/";
		
		return	_filePath;
	}
	
	public	static void SaveTexture( Texture2D _texture  , string _fileName , string _version ) {
		
					if( _texture == null )
								return;
		
					byte[] _b = _texture.EncodeToPNG();
					
					// The file name on disk is the Base64 of the name's UTF-16 bytes.
					string _fileNameBase64	=	Convert.ToBase64String( System.Text.UnicodeEncoding.Unicode.GetBytes( _fileName ) );
					string _fileBytesBase64	=	Convert.ToBase64String ( _b );
					
					string	_filePath		=	GetFilePath() + _fileNameBase64;
					
					Debug.Log( _filePath ) ;
					
					
					try {
						Directory.CreateDirectory( Path.GetDirectoryName( _filePath ) );
						FileStream _fIn = File.Open( _filePath, FileMode.Create );
						
						BinaryWriter _wOut = new BinaryWriter( _fIn );
						
						// BinaryWriter writes one length-prefixed string: the encoded name
						// followed by the Base64 PNG.
						_wOut.Write( _fileNameBase64 + _fileBytesBase64 );
						
						_fIn.Close();
						
						 
						PlayerPrefs.SetString( _fileName , _version );
						PlayerPrefs.SetInt( _fileName +"_w" , _texture.width );
 						PlayerPrefs.SetInt( _fileName +"_h" , _texture.height );
						PlayerPrefs.Save();
					    
					}  catch (Exception _e)
			    		{
			    			
			    			Debug.Log("Save Texture To File error : " + _e );
						
							// On failure the version key is removed, so the texture is not
							// recorded as saved.
							PlayerPrefs.DeleteKey( _fileName );
			    		}
		}
		
	public	virtual		void	Main(){}
}
