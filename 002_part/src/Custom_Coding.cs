/*
 * Turns ints, floats and strings into Base64 of their UTF-16 bytes and back again, as a reversible
 * encoding with no key.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;

[System.Serializable]
public class Custom_Coding
{

	public virtual void Start()
	{
		
		
	}

	//character
	public static string encoding( int data )
	{
		
		return encoding( (string)data.ToString() );
		
	}
	
	public static string encoding( float data )
	{
		
		return encoding( (string)data.ToString() );
		
	}
	
	public static string encoding( string data )
	{
		
		string outputB64 = null;
		
		if( String.IsNullOrEmpty(data) )
		{
			
			return string.Empty;
			
		}
		else
		{
			
			outputB64 = Convert.ToBase64String( System.Text.Encoding.Unicode.GetBytes(data));
			
			return outputB64;
			
		}
		
	}
	
	//character
	public static string decoding( string data )
	{
		
		string encodedString = null;
		
		// Empty or null input gives "0", not the empty string that encoding returns, so an empty
		// value does not survive a round trip; text that is not Base64 makes FromBase64String
		// throw.
		if( String.IsNullOrEmpty(data) )
		{
			
			return "0";
			
		}
		else
		{
			
			encodedString = System.Text.Encoding.Unicode.GetString( Convert.FromBase64String( data ) );
			
			return encodedString;
			
		}
		
	}
	
	
}
