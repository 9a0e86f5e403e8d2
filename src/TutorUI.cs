/*
 * Shows tutorial page ID as wrapped text. It records the furthest page reached in availableID and
 * lets the arrows move only within 0 to availableID. Close sets ManualClose, which stops all later
 * SetTutor calls and also unlocks StuffBrief's work button.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorUI : MonoBehaviour {
	public Text T;
	public int ID;
	int availableID;
	public Button leftB;
	public Button rightB;
	public bool ManualClose=false;
	public GameObject Warning;
	
	public void SetTutor(int iD){
		if(ManualClose){
			return;
		}
		// Language 0 breaks only at a space once 40 characters have been counted. Other languages
		// break right after every 20 characters.
		int num=40;
		if(AF.LanguageSetting!=0){
			num=20;
		}
		ID=iD;
		SetAvailable(iD);
		string finalText =AF.MC.GetString(216)+ "\n";
		char[] text =AF.Sys.ReadString("tutorial",AF.Language[AF.LanguageSetting],iD).ToCharArray();
		int temLength=0;
		string colorText=null;
		string colorText2=null;
		bool colorButton=false;
		bool buttonEnd=false;
		bool buttonLong=false;
		bool buttonLonger=false;
		for(int j=0;j<text.Length;j++){
			// Each visible character inside a tag is wrapped in its own opening and closing tag,
			// so an inserted newline never splits a tag. For example, "<color=red>ab</color>"
			// gives colorText "<color=red>" and colorText2 "</color>", and outputs
			// "<color=red>a</color><color=red>b</color>".
			if(text[j]=='<' && text[j+1]!='/'){
				colorButton=true;
				buttonEnd=false;
				colorText=null;
				colorText+=text[j];
				colorText2=null;
				colorText2+=text[j];
				colorText2+="/";
			}
			else if(text[j]=='<' && text[j+1]=='/'){
				buttonLonger=true;
			}
			else if(buttonLonger){
				if(text[j]=='>'){
					buttonLonger=false;
					buttonLong=false;
				}
			}
			else if(colorButton){
				if(buttonEnd){
					colorText+=text[j];
					if(text[j]=='>'){
						colorButton=false;
						buttonLong=true;
					}
				}
				else{
					if(text[j]=='='){
						colorText+=text[j];
						colorText2+=">";
						buttonEnd=true;
					}
					else{
						colorText+=text[j];
						colorText2+=text[j];
					}
				}
			}
			else{

				// '@' characters are dropped and don't count toward the line length.
				if(text[j]=='@'){
					continue;
				}
				if(buttonLong){
					if(j==text.Length-1){
						finalText=finalText+colorText+text[j]+colorText2+"  ";
					}
					else{
						finalText=finalText+colorText+text[j]+colorText2;
						temLength++;
						if(temLength>=num){
							if(AF.LanguageSetting==0){
								if(text[j]==' '){
									finalText+="\n";
									temLength=0;
								}
							}
							else{
								finalText+="\n";
								temLength=0;
							}
						}
					}
				}
				else{
					
					// The last character gets two trailing spaces and isn't counted.
					if(j==text.Length-1){
						finalText=finalText+text[j]+"  ";
					}
					else{
						finalText+=text[j];
						temLength++;
						if(temLength>=num){
							if(AF.LanguageSetting==0){
								if(text[j]==' '){
									finalText+="\n";
									temLength=0;
								}
							}
							else{
								finalText+="\n";
								temLength=0;
							}
						}
					}
				}
			}
		}
		T.text=finalText;
		SetButtons ();
	}

	public void SetAvailable(int id){
		// availableID only ever grows, so moving back through pages never locks out later ones.
		if(availableID>=id){
			return;
		}
		availableID=id;
	}
	
	public void ResetTutor(int i){
		// The target page is clamped to the range 0 to availableID. For example, with ID 3,
		// availableID 3 and i=+1, it stays on page 3.
		int ID=this.ID+i;
		if(ID<0 || ID>availableID){
			if(ID<0){
				ID=0;
			}
			if(ID>availableID){
				ID=availableID;
			}
		}
		SetTutor(ID);
	}
	
	void SetButtons(){
		// An arrow turns red when there is a page in its direction.
		if(availableID>this.ID){
			rightB.image.color=Color.red;
		}
		else{
			rightB.image.color=Color.white;
		}
		if(this.ID>0){
			leftB.image.color=Color.red;
		}
		else{
			leftB.image.color=Color.white;
		}
	}
	public void ShowWarning(){
		Warning.SetActive(true);
	}
	public void CloseWarning(){
		Warning.SetActive(false);
	}
	public void Close(){
		ManualClose=true;
		// AF.UI_s.tutorial(8) is called after ManualClose is set, so any SetTutor calls it
		// triggers are ignored.
		AF.UI_s.tutorial(8);
		gameObject.SetActive(false);
	}
}
