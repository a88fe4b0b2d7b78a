/*
 * Fits a fixed design resolution into the current screen while keeping its aspect ratio, for
 * camera viewports, GUI matrices and pixel rects. Each method compares the design aspect with the
 * screen aspect and shrinks the axis on which the screen is relatively longer. It then centres the
 * result, leaving bars that the background camera paints. A zero design size returns the input
 * unchanged.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;
[System.Serializable]
public class ScreenAspectAdjust : MonoBehaviour {
	
	
	static	public	Rect	AdjustCameraRect( Rect _sourceRect  , Vector2 _wantedResolution )	{
		
		if( _wantedResolution.y == 0 )
			return	_sourceRect;
		
		
		float	_wantedAspect	=	_wantedResolution.x / _wantedResolution.y;
	
	
		float	_currentAspect	=	UnityBuiltins.parseFloat( Screen.width ) / UnityBuiltins.parseFloat( Screen.height );
	
		float	_scaleScale;
		Rect	_result	=	new Rect();
	
		if( _currentAspect >= _wantedAspect )
		{
			// This works in normalized viewport units. For 960x640 (aspect 1.5) on a 16:9 screen,
			// the scale is 0.844, so a full rect becomes x 0.078 and width 0.844 at full height.
			_scaleScale     	=	_wantedAspect / _currentAspect;
			_result.x			=	( 1f -  _scaleScale )/2f + _sourceRect.x * _scaleScale;
			_result.y			=	0 + _sourceRect.y * 1f;
			_result.width		=	_sourceRect.width * _scaleScale;
			_result.height		=	_sourceRect.height * 1f;
		}
		else
		{
			_scaleScale     	=	_currentAspect / _wantedAspect ;
			_result.x			=	0 + _sourceRect.x * 1f;
			_result.y			=	( 1f -  _scaleScale )/2f + _sourceRect.y * _scaleScale;
			_result.width		=	_sourceRect.width * 1f;
			_result.height		=	_sourceRect.height * _scaleScale;
		}
		
		// Every call makes sure the background camera exists.
		addBackgroundCamera();
		
		return	_result;
	}
	
	static	public	void	addBackgroundCamera() {
	
		if( GameObject.Find( "BackgroundCamera" ) == null )
		{
			
				Camera _backgroundCamera	=	new GameObject( "BackgroundCamera" , typeof( Camera ) ).camera;
	
				// 2^4 gives mask 16, so this camera renders only layer 4. Depth -100 draws it
				// before cameras of higher depth, and its black clear colour fills the bars.
				_backgroundCamera.cullingMask   = 	Mathf.CeilToInt( Mathf.Pow( 2 , 4 ) );
				
				_backgroundCamera.depth         = 	-100;
				_backgroundCamera.backgroundColor = Color.black;
		}
		
	}
	
	static	public Matrix4x4		GetGUINewMartix()	{
			
		return	GetGUINewMartix( GlobalVariable.nativeResolution );
	}
	
	static	public	Matrix4x4		GetGUINewMartix( Vector2	_wantedResolution	) {
		
		
								Matrix4x4		_matrix	=	new Matrix4x4();
			
								Vector3 			_pos 	=	new Vector3( 0, 0, 0 );
							
								Vector3 			_scale	=	new Vector3( 1 , 1 , 1 );

									if( _wantedResolution.x == 0 || _wantedResolution.y == 0 )
									{
												_matrix.SetTRS( _pos, Quaternion.identity, _scale);
												return	_matrix;
									}

									
									float	_wantedAspect	=	_wantedResolution.x / _wantedResolution.y;
								
									float _currentAspect=  UnityBuiltins.parseFloat( Screen.width ) / UnityBuiltins.parseFloat( Screen.height );
									
									// The scale is uniform and set by the constrained axis. For
									// 960x640 on 1920x1080, it scales by 1080/640 = 1.6875, so the
									// content is 1620 wide and _pos centres it at x 150, y 0.
									if( _currentAspect >= _wantedAspect )
									{
										_scale	=	new Vector3(UnityBuiltins.parseFloat( Screen.height ) / _wantedResolution.y , UnityBuiltins.parseFloat( Screen.height ) / _wantedResolution.y , 1 );
										
									}
									else
									{
										_scale	=	new	Vector3( UnityBuiltins.parseFloat( Screen.width ) /  _wantedResolution.x , UnityBuiltins.parseFloat( Screen.width ) / _wantedResolution.x , 1 ) ;
									}
									
									
									_pos 	=	new Vector3( ( UnityBuiltins.parseFloat( Screen.width ) -  ( _wantedResolution.x * _scale.x ) ) /2, ( UnityBuiltins.parseFloat( Screen.height ) -  ( _wantedResolution.y * _scale.y ) ) /2, 0 );
								
									
									
									_matrix.SetTRS( _pos , Quaternion.identity, _scale);
									
			
									return	_matrix;
	}
		
    static	public	Rect	AdjustRect( Rect	_sourceRect , Vector2 _wantedResolution  )	{    
    	
						if( _wantedResolution.x == 0 || _wantedResolution.y == 0 )
										return	_sourceRect;
		
    					float	_wantedAspect	=	_wantedResolution.x /  _wantedResolution.y;		
		
						float	_currentAspect=  UnityBuiltins.parseFloat(Screen.width) / UnityBuiltins.parseFloat(Screen.height);
					
					
						// Aspects that are equal to three decimals need no adjustment.
						if( Mathf.FloorToInt( _currentAspect * 1000 ) ==  Mathf.FloorToInt( _wantedAspect * 1000  )  )
						{
							return	_sourceRect;
						}
						
						float	_scaleScale;
						Rect	_result	=	new Rect();
						
						if( _currentAspect > _wantedAspect )
						{
							_scaleScale     =	_wantedAspect / _currentAspect;
							// This is the same fit as the viewport version, but in pixels. For
							// 960x640 on 1920x1080, x is 1920 * 0.156 / 2 = 150 plus the source x
							// times 0.844.
							_result.x			=	Screen.width * ( 1f -  _scaleScale )/2f + _sourceRect.x * _scaleScale;
							_result.y			=	Screen.height * 0 + _sourceRect.y * 1f;
							_result.width		=	_sourceRect.width * _scaleScale;
							_result.height		=	_sourceRect.height * 1f;
						}
						else
						{
							_scaleScale     =	_currentAspect / _wantedAspect ;
							_result.x			=	(float) Screen.width * 0f + _sourceRect.x * 1f;
							_result.y			=	Screen.height *( 1f -  _scaleScale )/2f + _sourceRect.y * _scaleScale;
							_result.width		=	_sourceRect.width * 1f;
							_result.height		=	_sourceRect.height * _scaleScale;
						}
		
						return	_result;
	}
    
	
	
	public	virtual	void	Main(){}
}
