/*
 * Writes a tree of dictionaries, lists, strings, chars, bools and common numeric types as JSON
 * text. Encode checks that the root is a dictionary or enumerable, then SerializeValue dispatches
 * by type, recursing through SerializeObject and SerializeArray and escaping text in
 * SerializeString. A value of an unhandled type returns false, and that false propagates up so the
 * whole encode fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;


namespace Commons {
	public class StreamingJsonEncoder {
		public StreamingJsonEncoder () {}

		/// <summary>
		/// Returns the JSON text, or null when the root is rejected or any nested value cannot be
		/// serialized; 2000 is only the builder's initial capacity.
		/// </summary>
		public string Encode (object json) {
            string encoded = null;

            using (var writer = new StringWriter(new StringBuilder(2000))) {
                if (Encode(json, writer)) {
                    writer.Flush();
                    encoded = writer.ToString();
                }
            }

            return encoded;
		}

		public bool Encode (object json, TextWriter writer) {
			// A string root also passes this check because string implements IEnumerable, and is
			// then written as a JSON string; on failure the writer may already hold partial
			// output.
			return (json is IDictionary || json is IEnumerable) &&
				SerializeValue(json, writer);
		}

		private bool SerializeObject (IDictionary anObject, TextWriter writer) {
			writer.Write('{');
			bool first = true;
			bool result = true;

			IDictionaryEnumerator e = anObject.GetEnumerator();

			while (e.MoveNext()) {
				string key = e.Key.ToString();
				object value = e.Value;

				if (! first) {
					writer.Write(',');
				}

				SerializeString(key, writer);

				writer.Write(":");

				// On failure the loop stops but the closing brace is still written, so the writer
				// keeps truncated text.
				if (! SerializeValue(value, writer)) {
					result = false;
					break;
				}

				first = false;
			}

			writer.Write('}');

			return result;
		}

		private bool SerializeArray (IEnumerable anArray, TextWriter writer) {
			writer.Write('[');
			bool first = true;
			bool result = true;

			IEnumerator e = anArray.GetEnumerator();

			while (e.MoveNext()) {
				if (! first) {
					writer.Write(',');
				}

				if (! SerializeValue(e.Current, writer)) {
					result = false;
					break;
				}

				first = false;
			}

			writer.Write(']');

			return result;
		}

		private bool SerializeValue (object value, TextWriter writer) {
			if (value == null) {
				writer.Write("null");
			}
			else if (value is byte || value is sbyte || value is int ||
				value is uint || value is long || value is double || value is float) {

				SerializePrimitive(Convert.ToString(value, CultureInfo.InvariantCulture), writer);
			}
			else if (value is bool) {
				SerializePrimitive(((bool)value) ? "true" : "false", writer);
			}
			else if (value is string) {
				SerializeString(value as string, writer);
			}
			else if (value is char) {
				SerializeString(value.ToString(), writer);
			}
			else if (value is IDictionary) {
				return SerializeObject((IDictionary)value, writer);
			}
			else if (value is IEnumerable) {
				return SerializeArray((IEnumerable)value, writer);
			}
			else {
				return false;
			}

			return true;
		}

		private void SerializeString (string aString, TextWriter writer) {
			writer.Write('\"');

			// Runs of printable ASCII (32 to 126) are tracked by start index and length and
			// written with one Substring when an escape or the end is reached; for a, newline, b
			// it writes a, then \n, then b.
			int beginUnwritten = 0;
			int legalUnwritten = 0;
			for (int i = 0; i < aString.Length; i++) {
				char c = aString[i];
				string escape;
				switch (c)
				{
		        	case '"':
		            	escape = "\\\"";
		            	break;
		        	case '\\':
		            	escape = "\\\\";
		            	break;
		        	case '\b':
		            	escape = "\\b";
		            	break;
		        	case '\f':
		            	escape = "\\f";
		            	break;
		        	case '\n':
		            	escape = "\\n";
		            	break;
		        	case '\r':
		            	escape = "\\r";
		            	break;
		        	case '\t':
		            	escape = "\\t";
		            	break;
		        	default:
		            	int codepoint = Convert.ToInt32(c);
		            	if ((codepoint >= 32) && (codepoint <= 126)) {
		                	legalUnwritten++;
		                	escape = null;
		            	} else {
		                	escape = "\\u" + Convert.ToString(codepoint, 16).PadLeft(4, '0');
		            	}
		            	break;
		    	}

		    	if(escape != null) {
		    		if(legalUnwritten > 0) {
		    			writer.Write(aString.Substring(beginUnwritten, legalUnwritten));
		    			legalUnwritten = 0;
		    		}

		    		writer.Write(escape);
		    		beginUnwritten = i + 1;
		    	}
		    }

		    if(legalUnwritten > 0) {
		    	writer.Write(aString.Substring(beginUnwritten, legalUnwritten));
		    }

		    writer.Write('\"');
		}

		private void SerializePrimitive (string number, TextWriter writer) {
			writer.Write(number);
		}
	}

}
