/*
 * Pulses a sprite's scale between 90% and 100% of its starting size and lets its alpha drift
 * toward random targets near the original. Each effect restarts itself when it finishes.
 */
using UnityEngine;

public class BG_light : MonoBehaviour
{
		Vector3 OriginalScale ;
		float a =0 ;
		Vector3 OldScale ;
		Vector3 NewScale ;
		bool act =false ;
		bool colorAct = false;
		float OriginA ;
		float newa ;
		SpriteRenderer  SR ;

		bool Upsize ;

		void Start () {
				OriginalScale =transform .localScale ;
				SR =GetComponent<SpriteRenderer>();
				OriginA = SR .color .a ;
				newa = OriginA ;
				a =0 ;
				act =false ;
				colorAct = false ;
				NewScale = OriginalScale ;
				Upsize =false ;
				ResetSize ();
				ResetColor ();



		}

		/// <summary>
		/// Alternates the target between 0.9 of the start size and full size. Each leg takes 0.25 s
		/// because Update adds 4 per second to a.
		/// </summary>
		void ResetSize(){
				OldScale = NewScale ;
				if (!Upsize ){
						NewScale = OriginalScale *0.9f ;
						Upsize =true ;
				}
				else{
						NewScale = OriginalScale *1f ;
						Upsize =false ;}
				act =true ;



		}
		void ResetColor(){
		// Targets lie within 0.1 of the starting alpha. Update moves alpha by only 0.01 per
		// second, so a 0.05 gap takes about 5 seconds.
		newa =OriginA +UnityEngine .Random .Range (-0.1f,0.1f);
				colorAct =true ;
		}

		void Update(){
				if(act ){
						a +=4*Time .deltaTime ;
						// Lerp clamps a above 1, so an overshoot on the last frame lands exactly
						// on NewScale.
						transform .localScale =Vector3.Lerp (OldScale,NewScale ,a);
						if (a >=1){
								act =false ;a =0;ResetSize();}
				}

				if (colorAct ){
						if (newa >SR .color .a ){
						SR .color +=new Color (0,0,0,0.01f*Time .deltaTime );
							if (SR .color .a >=newa ) {colorAct =false ;ResetColor();}
				}
							else{
								SR .color -=new Color (0,0,0,0.01f*Time .deltaTime );
								if (SR .color .a <=newa ) {colorAct =false ;ResetColor();}
						}
				}
		}
}
