/*
 * Validates input text and reports whether the device model contains "htc". Check rejects edge
 * spaces, then runs NameCheck over 10-character pieces; the device result is worked out once and
 * kept in a static field.
 */
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Scenes.Common;

public static class InputCheck {
	private enum DeviceStatus {
		_kNon,
		_kHtc,
		_kOther,
	}
	private static DeviceStatus _device;

	public static int Check( string data_ , List<string> acceptChara_ = null ) {
		if ( checkStringStartEnd ( data_ , new List<string>{ " " , "　"} ) ) {
			// A leading or trailing half-width or full-width space returns 2 before any character
			// check runs.
			return 2; 
		}
		NameCheck _checkClass = new NameCheck( acceptChara_ );
		// Stays 1 for an empty string, because the loop body never runs.
		int _errNum = 1;
		int _limitLen = data_.Length;
		for ( int i=0; i<_limitLen; i+=10 ) {
			_checkClass.Init();
			// The last piece takes the remainder: length 23 gives pieces at 0, 10 and 20 with
			// lengths 10, 10 and 3.
			int _limit = data_.Length - i < 10 ? data_.Length % 10 : 10 ;
			string _str = data_.Substring( i , _limit );
			_errNum = 0;
			for ( int j=0; j<20; j++ ) {
				_errNum = _checkClass.Check( _str );
				if ( _errNum != 0 ) {
					break;
				}
			}
			// Only a result of 1 lets the scan go on to the next piece.
			if ( _errNum != 1 ) {
				PrideRia.Sys.Log( "--- " + _str + "/ERR0R=" + _errNum + "/============================================================="  );
				break;
			}
		}

		return _errNum;
	}

	private static bool checkStringStartEnd(string data_ , List<string> checkStrings_) {
		bool isIncludeSpaceAtEnd = false;
		if( checkStrings_ != null ) {
			foreach( string str in checkStrings_ ) {
				if( data_.StartsWith( str ) == true || data_.EndsWith( str ) == true ) {			
					isIncludeSpaceAtEnd = true;
					break;
				}
			}
		}
		return isIncludeSpaceAtEnd;
	}

	public static bool isHtcDevice() {
		bool _isHtc = false;

		if ( GetDeviceStatus() == DeviceStatus._kHtc ) {
			_isHtc = true;
		}

		return _isHtc;
	}

	private static DeviceStatus GetDeviceStatus() {
		// _kNon is the enum's default value, so only the first call reads the model name and
		// matches it case-insensitively.
		if ( _device == DeviceStatus._kNon ) {
			string _str =  Info.deviceModel;
			if ( Regex.IsMatch( _str , "htc" , RegexOptions.IgnoreCase ) ) {	
				_device = DeviceStatus._kHtc;
			} else {
				_device = DeviceStatus._kOther;
			}
		}
		return _device;
	}
}
