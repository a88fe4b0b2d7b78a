/*
 * Turns mouse or touch input into per-frame drag velocity and zoom amounts, so callers use one
 * interface on both platforms; isMouseMode picks the source. While isRun is true, Update refills
 * delta_Move and delta_Scale each frame, and otherwise zeroes them. When input stops, the decay
 * helpers shrink the last values over later frames. Start sets isRun, but isMouseMode keeps its
 * serialized value unless modeCheck is called.
 */
using UnityEngine;
[System.Serializable]
public class InputTouchOrMouse : MonoBehaviour{
	public	bool	isRun;
	public	bool	isMouseMode	=	true;
	public		Vector2		resolution	=	new Vector2( 960 , 640 );
	public	float		ignoreDistance	=	20f;
	public	Vector2		lastDownPosition;
	public	float		moveSpeed		=	0.1f;
	public	Vector2		delta_Move	=	Vector2.zero;
	public	float		oldLength;
	public	float		scaleSpeed;
	public	float		delta_Scale;
	public	float		clickTime;
	public	virtual	void	Start() {
		
		if( Screen.height != 0 && resolution.y != 0 ) 
		{
			// Speeds and the threshold are rescaled from the design resolution to the real screen
			// height. For example, 960x640 on a 1280-high screen gives moveSpeed 0.0465,
			// scaleSpeed 0.00075 and ignoreDistance (1153.8 / 20) * 2 ≈ 115.4.
			moveSpeed		=	0.093f * ( resolution.y / Screen.height );
			scaleSpeed		=	0.0015f * ( resolution.y / Screen.height );
			ignoreDistance	=	( ( resolution.magnitude / 20f )* ( Screen.height / resolution.y ) );		
		}
		SetIsRun( true );
	}
							
  public	virtual	void	Update () {
		
		if( isRun )
		{	
			if( isMouseMode )
			{
				runMouseMode_move();
				runMouseMode_scale();
			}
			else 
			{
				runTouchMode_move();
				runTouchMode_scale();
			}
			
		}
		else
		{
			delta_Move		=	Vector2.zero;
			delta_Scale		=	0;
		}
		
		
	}
	
	
	public	virtual	bool	IsMove() {
		
		bool	_flag	=	false;
		
		// A NaN magnitude counts as no movement.
		if( float.IsNaN( delta_Move.magnitude ) )
			_flag	=	false;	
		else
			_flag	=	delta_Move.magnitude > ignoreDistance  ? true : false;	
		
		
		return	_flag;
	}
	
	public	virtual	void	runMouseMode_move() {
		
		if( Input.GetMouseButtonDown( 0 ) )
			lastDownPosition	=	(Vector2)Input.mousePosition;
		
		if( Input.GetMouseButton( 0 ) )
		{
			// This is velocity in pixels per second: 10 px in a 0.02 s frame gives 500. The down
			// position then advances, so the next frame measures only its own motion.
			delta_Move			=	(Vector2) ( ( Input.mousePosition - (Vector3)lastDownPosition )/ Time.deltaTime ); 
			lastDownPosition 	= 	(Vector2) Input.mousePosition; 
		}
		else
		{
			delta_Move			=	v2MoveToZero( delta_Move );
		}
	}
	
	public	virtual		void	runTouchMode_move() 
	{
		
		if( Input.touchCount > 0 )
				{ 
	
						if( Input.GetTouch(0).phase  != TouchPhase.Ended )
						{
								
								// Divides by the larger of the touch's interval and the frame
								// time, which also avoids dividing by a zero touch interval.
								delta_Move 			= 	Input.GetTouch(0).deltaPosition / ( Input.GetTouch(0).deltaTime <= Time.deltaTime  ? Time.deltaTime : Input.GetTouch(0).deltaTime  ) ;
								lastDownPosition 	= 	Input.GetTouch(0).position; 
						}
			
				}
				else
				{
					delta_Move	=	v2MoveToZero( delta_Move );
					
				}
	
				
	}
	
	public	virtual		Vector2		v2MoveToZero( Vector2 _form ) {
		
		
		if( float.IsNaN( _form.x ) || float.IsNaN( _form.y ) )
			return Vector2.zero;
		
		else
		{
			
			float	_length	=	_form.magnitude;
			
			
			// Above 0.1 the vector shrinks by 15% of its length, but by at least ignoreDistance.
			// With ignoreDistance 20, a length of 1000 becomes 850, while 50 becomes 30, then 10,
			// then 0.
			if( _length > 0.1f )
			{
						float	tSpeed		= 	_length * 0.15f <= ignoreDistance  ? ignoreDistance  : _length * 0.15f;
						
						_form = Vector2.MoveTowards( _form , Vector2.zero , tSpeed );
				
			}
			else
			{
				_form	=	Vector2.zero;	
			}
			
			return	_form;
		}
		
	}
	
	
	
	public	virtual	bool	IsScale() {
		return	delta_Scale == 0 ? false : true;	
	}
	
	public	virtual		void	runMouseMode_scale() {
		
		if( Input.GetAxis( "Mouse ScrollWheel" ) != 0 )
				delta_Scale	=	Input.GetAxis( "Mouse ScrollWheel" );
				else
					delta_Scale		=	fMoveToZero( delta_Scale );
	}
	public	virtual		void	runTouchMode_scale() {
		
		if( Input.touchCount > 1 )
				{
					// When either finger has just landed, the reference spacing resets, so that
					// frame reports no jump.
					if( Input.GetTouch( 0 ).phase == TouchPhase.Began || Input.GetTouch( 1 ).phase == TouchPhase.Began )
							oldLength 	=	( Input.GetTouch( 0 ).position - Input.GetTouch( 1 ).position ).magnitude;
							
					if (Input.GetTouch (0).phase != TouchPhase.Ended || Input.GetTouch (1).phase != TouchPhase.Ended) 
					{ 
						float newLength 	= 	Vector2 .Distance( Input.touches[0].position, Input.touches[1].position);
						// For example, spacing going from 200 to 240 px with scaleSpeed 0.00075
						// gives 0.03.
						delta_Scale			=	( newLength - oldLength) * scaleSpeed;
						oldLength 			= 	newLength;
					}
			
				}
				else
					delta_Scale		=	fMoveToZero( delta_Scale );
	}
						
	public	virtual		float		fMoveToZero( float	_form ) {
		
		
		if( float.IsNaN( _form ) )
			return 0;
		
		else
		{
						// Only values above 0.1 decay gradually. Anything smaller, including every
						// negative value, becomes zero at once.
						if( _form > 0.1f )
						{
							float	tSpeed		= 	_form * 0.15f <= ignoreDistance  ? ignoreDistance  : _form * 0.15f;
							
							_form = Mathf.MoveTowards( _form , 0 , tSpeed );
							
						}
						else
						{
							_form	=	0;	
						}
			
					return	_form;
		}
		
		
	}
	
	/// <summary>
	/// Velocity at or under ignoreDistance reads as zero.
	/// </summary>
	public	virtual		Vector2	GetMoveDelta() 			{	return	IsMove() 			?	delta_Move * moveSpeed 	:	Vector2.zero;		}
	
	public	virtual		Vector2	GetLastPosition()		{	return	lastDownPosition;							}
	
	public	virtual		bool	IsLastPositionAtRect(Rect _rect )	{	
		// lastDownPosition is in screen space with y up, so y is flipped to compare against a
		// top-left-origin rect.
		return _rect.Contains( inverseMouseY ( lastDownPosition )	);	
	}
	
	public	virtual		float	GetScaleDelta()			{	return	delta_Scale;								}
	public	virtual		int 	GetTouchCount()			{	
			int _count  =	0;
			
			if( isMouseMode )
				_count	=	Input.GetMouseButton( 0 )  ? 1 : 0;
			else
				_count	=	Input.touchCount;
			
			
			return	_count; 
	}
	
	public	virtual		bool	IsHadInput()	{	
		
		bool	_flag;
		
		if( isMouseMode )
				_flag	=	Input.GetMouseButton( 0 );
			else
				_flag	=	Input.touchCount > 0 ;
		
		
		return _flag;
		
	}
	/// <summary>
	/// Besides reporting a fresh press, this stores its position, which changes what
	/// GetLastPosition returns.
	/// </summary>
	public	virtual		bool	IsInputDown()	{
		
		bool	_flag	=	false;
		
		if( isMouseMode )
		{
			_flag	=	Input.GetMouseButtonDown( 0 );
			if( _flag )
				lastDownPosition	=	(Vector2)Input.mousePosition;
		}
		else
		{
			 
			if( Input.touchCount > 0 )	
			{
				_flag				=	Input.GetTouch(0).phase == TouchPhase.Began;
				if( _flag )
					lastDownPosition	=	Input.GetTouch(0).position;
			}
		}
		return _flag;
	}
	
	public	virtual	bool		IsInputUp()		{	
		
				bool	_flag	=	false;
		
				if( isMouseMode )
					_flag	=	Input.GetMouseButtonUp( 0 );
				else
				{
					if( Input.touchCount > 0 )	
						_flag	=	Input.GetTouch(0).phase == TouchPhase.Ended;
				}
		
		return _flag;
	}
	
	
	public	virtual		bool	GetInputDoubleClick() {
		
				bool	_flag	=	false;
		
				if( IsInputUp() )
				{
					// A release within 0.25 s of the previous release is a double click. clickTime
					// is then cleared, so a third quick release starts a new pair.
					_flag	=	( Time.time - clickTime ) < 0.25f ;
					clickTime	=	_flag ? 0 : Time.time;
				}
				
				return _flag;
		
	}
	
	public virtual void		SetIsRun( bool _run) {	isRun	=	_run;	}
	
	public virtual void		modeCheck() {
		
				if( Application.isEditor )
					isMouseMode	=	true;
				else
					isMouseMode	=	false;
			
		
	}
	
	private	Vector2		inverseMouseY( Vector2 _input )	{
			
		return new Vector2( _input.x , Screen.height - _input.y );
		
	}
	
	
	public	virtual	void	Main(){}
	
}
