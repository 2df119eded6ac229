/*
 * Builds unit names from a template string. The constructor splits the template into fragments:
 * text outside percent codes becomes fixed fragments, and each recognised code becomes a fragment.
 * That fragment's text comes right away from the unit, its superior or its theatre, or later from
 * a counter. Because per-unit references are resolved during construction, a generator reflects
 * the unit as it was then. After parsing, setProperties records whether a counter fragment or a
 * nickname fragment exists. Callers then pass a counter to generateWithoutNickname or
 * generateWithNickname.
 */
using System.Collections.Generic;

using App;
using App.Units;
using System.Globalization;
using Aldetix.Hoi3.Art.Utils;
using C;

namespace Aldetix.Hoi3.Art.Filters2
{
	public class NameGenerator
	{
		List<Fragment> _fragGens = new List<Fragment>();

		const char defaultNicknameTagChar = '\'';
		const char defaultWordTagChar = '"';

		string _template;
		/// <summary>
		/// True when there is no counter fragment, so every counter value yields the same name.
		/// </summary>
		bool _isConstant;
		/// <summary>
		/// Only the first valid counter code is honoured. A later one gets ok false and is handled
		/// like an invalid code.
		/// </summary>
		bool _smartGenUsed;
		bool _includesNickname;
		/// <summary>
		/// Set only when a %h...% code is parsed; otherwise it keeps the default '\0'.
		/// </summary>
		char _nicknameTagChar;

		public NameGenerator(string template, Unit unit)
		{
			_template = template;
			string lastFixed = "";


			for (int i = 0; i < _template.Length; i++)
			{
				// Characters outside codes collect in lastFixed until the next '%' or the end of
				// the template.
				if (_template[i] != '%')
					lastFixed += _template[i];
				else
				{

					// Add gathered fixed text to the fragments
					if (lastFixed != "")
					{
						_fragGens.Add(new FragFixed(lastFixed));
						lastFixed = "";
					}

					// Try to find closing percent sign ("%")
					int i2 = i+1;
					// If no closing '%' exists, i2 stops at the template length and the opening
					// '%' is dropped with no output.
					for (; i2 < _template.Length && _template[i2] != '%'; i2++)
						;

					bool ok = false;
					if (i2 < _template.Length)
					{
						// if closing percent sign ("%") was found ...
						string code = _template.Substring(i, i2-i+1);

						if (code[0] == '%' && code.Length > 2 && code[code.Length-1] == '%')
						{
							// ... and its a valid code ...
							char function = _template[i+1];
							// A three-character code with n, o, r or a is a counter. Every other
							// code, including longer ones that start with those letters, goes to
							// parseReference.
							if (code.Length == 3 && (function == 'n' || function == 'o' || function == 'r' || function == 'a'))
							{
								// Smart number generation codes
								if (!_smartGenUsed)
									ok = parseSmartGen(function);
							}
							else
								// Dynamic Reference codes
								ok = parseReference(code, unit);
						}

						// On success, i jumps to the closing '%' and the loop increment skips it.
						// On failure, a literal '%' is emitted and scanning resumes at the next
						// character, so the code's letters become fixed text and its closing '%'
						// is read as a new opening.
						if (ok)
							// ... and that code created a resolver ...
							i += (i2-i);
						else
							//... else insert it as normal text into fragments
							_fragGens.Add(new FragFixed("%"));
					}

				}
			}

			if (lastFixed != "")
				_fragGens.Add(new FragFixed(lastFixed));

			// Must run after every fragment has been added, because it derives IsConstant and
			// IncludesNickname from them.
			setProperties();
		}
		
		public bool IsConstant { get { return _isConstant; } }
		public bool IncludesNickname { get { return _includesNickname; } }
		public char NickNameTagChar { get { return _nicknameTagChar; } }
		
		private bool parseSmartGen(char mode)
		{
			switch (mode)
			{
				case 'n':
					_fragGens.Add(new FragSmartGen(generateArabicNumeral));
					_smartGenUsed = true;
					return true;
				case 'o':
					_fragGens.Add(new FragSmartGen(generateOrdinalNumeral));
					_smartGenUsed = true;
					return true;
				case 'r':
					_fragGens.Add(new FragSmartGen(generateRomanNumeral));
					_smartGenUsed = true;
					return true;
				case 'a':
					_fragGens.Add(new FragSmartGen(generateAlphabeticalNumeral));
					_smartGenUsed = true;
					return true;
			}
			return false;
		}

		
		private bool parseReference(string reference, Unit unit)
		{
			switch (reference[1]) 
			{
				case 's':
				case 't':
					if (reference[1] == 's' && unit.Superior != null)
						parseReferenceToSuperiorUnit(reference, unit.Superior);
					else if (reference[1] == 't' && unit.OwningTheatre != null)
						parseReferenceToSuperiorUnit(reference, unit.OwningTheatre);
					// Returns true even when there is no superior or theatre, so the code is
					// removed and nothing is inserted.
					return true;
				case 'f':
					// The formation's long name with its first character upper-cased, fixed at
					// construction.
					string tn = AssetLoader.FormationLongNames[(int)unit.Formation];
					_fragGens.Add(new FragFixed(char.ToUpper(tn[0]) + tn.Substring(1)));
					return true;
				case 'p':
					Province province;
					// An unknown province id leaves province null, which inserts an empty string.
					AssetLoader.MapBuilder.provincesById.TryGetValue(unit.CurrentProvince, out province);
					_fragGens.Add(new FragFixed(province != null ? province.Name : ""));
					return true;
				case 'h':
					// insert current nickname
					_nicknameTagChar = reference[2] == '%' ? defaultNicknameTagChar : reference[2];
					string nickname = TextTools.getNickname(unit.Name, _nicknameTagChar);
					_fragGens.Add(new FragNickname(nickname, _nicknameTagChar));
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Adds at most one fixed fragment taken from the referenced unit's name. reference[2]
		/// selects the operation; b, d and unknown selectors add nothing.
		/// </summary>
		private void parseReferenceToSuperiorUnit(string reference, Unit refUnit)
		{
			string result = null;
			switch (reference[2])
			{
				case 'a': // %sa% or %eca%
						result = refUnit.Name; 
					break;
				case 'c':
					// Strips the three-character prefix and the trailing '%'. For
					// "%scfoo?bar:baz%" this gives "foo?bar:baz", and the result is "bar" when the
					// referenced name contains "foo" ignoring case, else "baz".
					string condition = reference.Substring(3, reference.Length - 4);
					int posQMark = condition.IndexOf('?');
					int posColon = condition.IndexOf(':');
					// Uses the first '?' and the first ':'. If either is missing, or the colon
					// comes first, nothing is added.
					if (posQMark != -1 && posColon != -1 && posColon > posQMark)
					{
						string first = condition.Substring(0, posQMark);
						string second = condition.Substring(posQMark + 1, posColon - posQMark - 1);
						string third = condition.Substring(posColon + 1, condition.Length - posColon - 1);

						result = refUnit.Name.ToLower().Contains(first.ToLower()) ? second : third;
					}
					break;
				case 'e':	// %sealadinisted%
					// "%se%" has '%' at index 3 and takes the default tag character.
					if (reference.Length > 4)
						result = TextTools.getSubStr(refUnit.Name, reference[3]);
					else
						result = TextTools.getSubStr(refUnit.Name, defaultWordTagChar);
					break;
				case 'w': // %swXX% XX has to be a number between 1-9
					if (reference.Length > 3 && reference[3] >= '1' && reference[3] <= '9')
					{
						// reference[3] - '0' turns the digit character into its value, so "%sw2%"
						// passes 2.
						result = TextTools.getStrFromWord(refUnit.Name, ' ', reference[3] - '0');
						bool allowDot = reference.Length > 2 && reference.EndsWith("!.%");
						// A trailing '.' is dropped unless the code ends with "!.%".
						if (!allowDot)
							result = result.TrimEnd('.');
					}
					break;
				case 'b':
					break;
				case 'd':
					break;
			}
			// A null result, from an unmatched selector or a malformed condition, adds no
			// fragment, so the code vanishes from the name.
			if (result != null)
				_fragGens.Add(new FragFixed(result));
		}

		private void setProperties()
		{

			_isConstant = true;
			_includesNickname = false;
			foreach (Fragment fragment in _fragGens)
			{
				if (fragment is FragSmartGen)
					_isConstant = false;
				if (fragment is FragNickname)
					_includesNickname = true;
			}
		}

		internal string generateWithNickname(int counter)
		{
			string result = "";
			foreach (Fragment fragment in _fragGens)
			{
				string currNameFragment = fragment.generate(counter);

				// An empty nickname would leave a double space, so one trailing space before it is
				// removed.
				if (fragment is FragNickname && currNameFragment == "")
				{
					int lastPos = result.Length;
					if (lastPos > 0 && result[lastPos - 1] == ' ')
						result = result.Substring(0, lastPos - 1);
				}
				result += currNameFragment;
			}
			return result;
		}

		internal string generateWithoutNickname(int counter)
		{
			string result = "";
			foreach (Fragment fragment in _fragGens)
			{
				// The nickname is skipped and one trailing space before it is removed. Example:
				// fixed "Foo ", nickname, fixed " Bar" gives "Foo Bar".
				if (fragment is FragNickname)
				{
					int lastPos = result.Length;
					if (lastPos > 0 && result[lastPos - 1] == ' ')
						result = result.Substring(0, lastPos - 1);
				}
				else
				{
					result += fragment.generate(counter);
				}
			}
			return result;
		}
		
		private static string generateArabicNumeral(int number)
		{
			return number.ToString(CultureInfo.InvariantCulture);
		}

		private static string generateOrdinalNumeral(int number)
		{
			return ColumnNameFactory.ConvertNumberToOrdinalString(number);
		}

		private static string generateRomanNumeral(int number)
		{
			return ColumnNameFactory.ConvertNumberToRomanNumeral(number);
		}

		private static string generateAlphabeticalNumeral(int number)
		{
			// Counters start at 1, but this conversion receives counter minus one, so counter 1
			// becomes 0.
			return ColumnNameFactory.ConvertNumberToAlphabetNumeral(number-1);
		}
	}
}
