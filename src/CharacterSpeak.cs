/*
 * Shows a speech bubble above the character and fills it with a line, either letter by letter
 * through Speak or all at once through EndSpeak. The bubble is created from the UI prefab,
 * parented to the UI root and kept in g, and Update moves it every frame to follow the character.
 * Both paths wrap each printed letter in its own opening and closing colour tag and append text
 * through TextAdd, which plays a sound per piece and inserts line breaks. speakover becomes true
 * once the whole line is shown.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class CharacterSpeak : MonoBehaviour
{
	public GameObject g;
	private string Line;
	private float speed;
	private bool selfDestroy;
	public bool speakover;
	private int count;
	public Text t;
	public Vector3 PositionAdjust;
    /// <summary>
    /// '@' is never printed; while typing it adds an extra pause of speed seconds, and EndSpeak
    /// splits the line on it.
    /// </summary>
    private char[] symbles = new char[]{ '@' };
    private void Update()
    {
		if(g!=null)
		{
			// Offset (0,30,0) plus PositionAdjust, the same as the spawn position in Speak.
			g.transform.position = transform.position + new Vector3 (0,30,0)+PositionAdjust;
		}
    }
	public void Speak(string line, float Speed, bool SelfDestroy)
	{
		// One bubble per character, so a new line replaces the old bubble and its typing.
		StopAllCoroutines ();
		if(g!=null)
		{
			Destroy (g);
		}
		count = 0;
		speakover = false;
		g = Instantiate (AF.UI_s.line_prefab,transform.position+new Vector3(0,30,0)+PositionAdjust,Quaternion.identity);
		g.transform.SetParent (AF.UI_s.transform);
		AF.UI_s.lines.Add(g);
		Line = line;
		speed = Speed;
		selfDestroy = SelfDestroy;
		// The End marker stays hidden until the whole line has appeared.
		g.transform.FindChild ("End").gameObject.SetActive (false);
		StartCoroutine(speakSteps(SelfDestroy));
	}
	IEnumerator speakSteps(bool selfdestroy)
	{
		t = g.GetComponent<LineLocator>().Text.GetComponent<Text> ();
		t.text = null;
		char[] c = Line.ToCharArray ();
		string rich0 = null;
		string rich1 = null;
        bool WriteRich = false;
		bool WriteRichMiddle = false;
		bool coverRich = false;
		bool displayrich = false;
		for (int i = 0; i < c.Length; i++) 
		{
			// Opening tag: starts capturing the tag into rich0 and building the matching closing
			// tag in rich1, which begins as "</".
			if (c [i] == '<'&&c [i + 1] != '/')
			{
				WriteRich = true;
				WriteRichMiddle = false;
				rich0 = null;
				rich0 += c [i];
				rich1 = null;
				rich1 += c [i];
				rich1 += "/";
            }
            else if (c [i] == '<'&&c [i + 1] == '/') 
			{
				// A closing tag in the text is skipped up to its '>' and stops the wrapping of
				// later letters.
				coverRich = true;
			}
			else if (coverRich) 
			{
				if (c [i] == '>') 
				{
					coverRich = false;
					displayrich = false;
				}
			}
			else if (WriteRich) 
			{
				if (WriteRichMiddle) 
				{
					rich0 += c [i];
					if (c [i] == '>') 
					{
						WriteRich = false;
						displayrich = true;
					}
				} 
				else if (c [i] == '=') 
				{
					rich0 += c [i];
					rich1 += ">";
					WriteRichMiddle = true;
				} 
				else 
				{
					rich0 += c [i];
					rich1 += c [i];
				}
            } 
			else 
			{
				if (c [i] == '@')
				{
				}
				else if (displayrich) 
				{
					// Each letter is emitted as <color=red>H</color>, so the partly typed text is
					// always complete rich text; the last character goes through TextAddNormal,
					// which adds no line break.
					if (i == Line.Length - 1) 
					{
						TextAddNormal (rich0+c[i]+rich1);
					} 
					else 
					{
						TextAdd (rich0+c[i]+rich1);
					}
				}
				else
				{
                    if (i == Line.Length - 1) 
					{
						TextAddNormal (c [i].ToString ());
					}
					else 
					{
						TextAdd (c [i].ToString ());
					}
				}
                if (symbles.Contains(c[i])&&c.Length-1!=i) 
				{
					yield return new WaitForSeconds (speed);
				}
                // The delay per letter is speed/20 when LanguageSetting is 0 and speed/10
                // otherwise, so speed 0.5 gives 0.025 s or 0.05 s.
                if (c.Length - 1 != i) 
				{
					if(AF.LanguageSetting==0)
					{
						yield return new WaitForSeconds(speed/20);
					}
					else
					{
						yield return new WaitForSeconds (speed/10);
					}
				}
            }
		}
		// A self-destroying bubble stays for four times speed, for example 2 s at 0.5; any other
		// bubble gets the bouncing End marker and stays until it is replaced or destroyed.
		if (selfDestroy) 
		{
			yield return new WaitForSeconds (speed * 4);
			Destroy (g);
		} 
		else 
		{
			t.text += " ";
			g.transform.FindChild ("End").gameObject.SetActive (true);
			g.transform.FindChild ("End").GetComponent<Self_jumping> ().enabled = true;
		}
		speakover = true;
	}
	public void EndSpeak()
	{
		// Stops the typing coroutine, clears the bubble and rebuilds the whole line at once.
		StopAllCoroutines ();
		AF.MC.PlayAudio (t.GetComponent<AudioSource> ());
		t = g.GetComponent<LineLocator>().Text.GetComponent<Text> ();
		t.text = null;
		count = 0;

		// Each '@'-separated segment is parsed with fresh tag state, so a colour tag does not
		// carry across an '@'.
		string[] Lines = Regex.Split(Line, "@");
		for (int l = 0; l < Lines.Length; l++) 
		{
			char[] c = Lines [l].ToCharArray ();
			string rich0 = null;
			string rich1 = null;
			bool WriteRich = false;
			bool WriteRichMiddle = false;
			bool coverRich = false;
			bool displayrich=false;
			for (int i = 0; i < c.Length; i++) 
			{
				if (c [i] == '<'&&c [i + 1] != '/')
				{
					WriteRich = true;
					WriteRichMiddle = false;
					rich0 = null;
					rich0 += c [i];
					rich1 = null;
					rich1 += c [i];
					rich1 += "/";
				}
				else if (c [i] == '<'&&c [i + 1] == '/') 
				{
					coverRich = true;
				}
				else if (coverRich) 
				{
					if (c [i] == '>') 
					{
						coverRich = false;
						displayrich = false;
					}
				}
				else if (WriteRich) 
				{
					if (WriteRichMiddle) 
					{
						rich0 += c [i];
						if (c [i] == '>') 
						{
							WriteRich = false;
							displayrich = true;
						}
					} 
					else if (c [i] == '=') 
					{
						rich0 += c [i];
						rich1 += ">";
						WriteRichMiddle = true;
					} 
					else 
					{
						rich0 += c [i];
						rich1 += c [i];
					}
				} 
				else 
				{
					if (c [i] == '@')
					{
						continue;
					}
					else if (displayrich) 
					{
						if (i == c.Length - 1 && l == Lines.Length - 1) 
						{
							TextAddNormal (rich0+c[i]+rich1);
						} 
						else 
						{
							TextAdd (rich0+c[i]+rich1);
						}
					}
					else 
					{
						if (i == c.Length - 1 && l == Lines.Length - 1) 
						{
							TextAddNormal (c [i].ToString ());
						}
						else 
						{
							TextAdd (c [i].ToString ());
						}
					}
				}
			}
		}
		Vector2 v = g.GetComponent<RectTransform>().sizeDelta;
		v.Set (g.GetComponent<LineLocator> ().Text.GetComponent<RectTransform> ().sizeDelta.x, 20);
		g.GetComponent<RectTransform>().sizeDelta = v;
		// The trailing space counts like a letter, so it can also trigger a line break.
		TextAdd (" ");
		g.transform.FindChild ("End").gameObject.SetActive(true);
		// A self-destroying bubble still goes after four times speed.
		if (selfDestroy) 
		{
			Destroy (g, speed * 4);
		}
		speakover = true;
	}
	public void DestroySpeek()
	{
		StopAllCoroutines ();
		Destroy (g);
	}
	/// <summary>
	/// Appends one printed piece and plays the text's sound; a piece is a single letter or tagged
	/// letter, so count measures letters, not string length. Once it reaches 20, LanguageSetting 0
	/// breaks only when a space arrives, which keeps words whole, while other languages break right
	/// away. Exceptions are swallowed.
	/// </summary>
	private void TextAdd(string s)
	{
		try 
		{
			t.text += s;
			count++;
			AF.MC.PlayAudio (t.GetComponent<AudioSource> ());
			if (count >= 20) 
			{
				if(AF.LanguageSetting==0)
				{
					if(s==" ")
					{
						t.text += "\n";
						count = 0;
					}
				}
				else
				{
					t.text += "\n";
					count = 0;
				}
			}
		}
		catch
		{
		}
	}
	/// <summary>
	/// Final piece: appended with sound but without counting it or adding line breaks.
	/// </summary>
	private void TextAddNormal(string s)
	{
		try 
		{
			t.text += s;
			AF.MC.PlayAudio (t.GetComponent<AudioSource> ());
		}
		catch
		{
		}
	}
}
