/*
 * A serializable record of a texture's index, resource path and size, with empty, field-wise and
 * copy constructors.
 */
using UnityEngine;
[System.Serializable]
public class PlaneTextureData {

	public	int		index;
	public	string	texturePath	=	string.Empty;
	public	Vector2	textureSize	=	Vector2.zero;

	public PlaneTextureData (){	}

	public PlaneTextureData ( int _id , string _path ,Vector2 _uv_size	)
	{
					index		=	_id;
					texturePath	=	_path;
					textureSize	=	_uv_size;
		
	}

	public PlaneTextureData( PlaneTextureData _source ) {		
					index		=	_source.index;
					texturePath	=	_source.texturePath;
					textureSize	=	_source.textureSize;
		
	}
}
