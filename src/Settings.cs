/*
 * Reads assets/settings.txt into four static dictionaries, one per value type, and serves lookups
 * by key. Load must run before any getter, because the dictionaries are created there. Each
 * key=value line goes to the first type that parses, trying int, float, bool and then string.
 * Missing keys print a warning and return 1 for int and float, true for bool, or a message text
 * for strings.
 */
using System;
using System.IO;
using System.Collections.Generic;

// This class reads settings from a settings file in the assets folder.
// Have a look in there for more information
class Settings
{
	static Dictionary<string, string> _stringSettings;
	static Dictionary<string, bool> _booleanSettings;
	static Dictionary<string, float> _floatSettings;
	static Dictionary<string, int> _intSettings;

	public static void Load(){
		_stringSettings = new Dictionary<string, string> ();
		_booleanSettings = new Dictionary<string, bool> ();
		_floatSettings = new Dictionary<string, float> ();
		_intSettings = new Dictionary<string, int> ();

		StreamReader input = new StreamReader ("assets/settings.txt");
		
		string line = input.ReadLine ();
		while (line != null) {
			// Lines starting with // are skipped. Shorter lines still reach the parser, so an
			// empty line is reported as malformed.
			if (line.Length<2 || line.Substring(0, 2) != "//"){ // lines starting with two slashes are comments
				Console.WriteLine ("Read a non-comment line: "+line);
				string[] splitLine = line.Split (new Char[]{'='},1000);
				// Exactly one '=' is required and nothing is trimmed, so "Speed = 5" stores int 5
				// under the key "Speed ". A repeated key overwrites the earlier value.
				if (splitLine.Length == 2) {
					int iPar;
					float fPar;
					bool bPar;
					if (Int32.TryParse (splitLine [1], out iPar)) {
						_intSettings [splitLine [0]] = iPar;
						Console.WriteLine (" integer argument: "+iPar);
					} else if (float.TryParse (splitLine [1], out fPar)) {
						_floatSettings [splitLine [0]] = fPar;
						Console.WriteLine (" float argument: "+fPar);
					} else if (Boolean.TryParse (splitLine [1], out bPar)) {
						_booleanSettings [splitLine [0]] = bPar;
						Console.WriteLine (" boolean argument: "+bPar);
					} else {
						_stringSettings [splitLine [0]] = splitLine [1];
						Console.WriteLine (" string argument: "+splitLine [1]);
					}
				} else Console.WriteLine (" malformed line: expected one '=' sign.");
			}
			else Console.WriteLine ("Comment line or empty line: "+line);
			line = input.ReadLine ();
		}
		input.Close ();
	}

	public static int GetInt(string key){
		if (_intSettings.ContainsKey (key))
			return _intSettings [key];
		else {
			Console.WriteLine ("WARNING: integer setting not found: "+key);
			return 1;
		}
	}

	public static float GetFloat(string key){
		if (_floatSettings.ContainsKey (key))
			return _floatSettings [key];
		else if (_intSettings.ContainsKey (key)) {
			Console.WriteLine ("WARNING: float setting replaced by int setting: "+key);
			return _intSettings [key];
		} else {
			Console.WriteLine ("WARNING: float setting not found: "+key);
			return 1;
		}
	}

	public static bool GetBool(string key){
		if (_booleanSettings.ContainsKey (key))
			return _booleanSettings [key];
		else {
			Console.WriteLine ("WARNING: bool setting not found: "+key);
			return true;
		}
	}


	// GetString
	public static bool HasString(string key){
		return _stringSettings.ContainsKey (key);
	}
	public static string GetString(string key){
		if (_stringSettings.ContainsKey (key))
			return _stringSettings [key];
		else {
			Console.WriteLine ("WARNING: string setting not found: "+key);
			return "Settings: String setting not found: "+key;
		}
	}
}
