/*
 * Moves a worker sprite between crafting stations by mouse drag, either through Unity's
 * left-button OnMouseDrag and OnMouseUp or through a right-button hold handled in Update. Picking
 * a worker up stops its station and turns on every collider tagged LP, so collision callbacks can
 * point newItem at the station under the worker. On release the worker goes back home, swaps with
 * the worker already at the target, or moves to the empty station. Each placement writes worker
 * IDs into the user's ShopItem table, resets the craft tables and restarts the affected stations.
 */
using UnityEngine;

public class StuffDrag : MonoBehaviour
{
		public bool Dragable;
		public int StuffID;

		float x;
		float y;
		/// <summary>
		/// True from the first drag frame until release; while it is set, Update copies the mouse
		/// position into x and y for CallMouseDrag.
		/// </summary>
		bool OnDrag;
		/// <summary>
		/// Station the worker will land on; the collision callbacks change it during a drag, while
		/// oldItem keeps the station it left.
		/// </summary>
		public GameObject newItem ;
		public GameObject oldItem ;
		public GameObject Onuse ;
		/// <summary>
		/// 0 means idle, 1 means the right button is held on this worker, and 2 means released, in
		/// which case Update runs one last drag step and then the drop.
		/// </summary>
		int RightButtonDraging;
		/// <summary>
		/// The old station's slot is cleared before the new one is written, so when both are the
		/// same station the ID survives. That happens on first placement with oldItem null and on a
		/// drop back home. Column ItemCode+6 holds the worker ID, so ItemCode 2 uses column 8.
		/// </summary>
		public void LocateStuff(GameObject Shop_item){
				gameObject.GetComponent<SpriteRenderer> ().sortingOrder = 1;
				CraftControl newItem_ = Shop_item.GetComponent<CraftControl>();
				CraftControl oldItem_ ;
				if(oldItem !=null){
						oldItem_ = oldItem.GetComponent<CraftControl>();		
				}
				else
						oldItem_ =Shop_item.GetComponent<CraftControl>();

				newItem =Shop_item;
				oldItem =Shop_item;
				// Workers stand 0.5 to the right of and 3 below the station's LP point;
				// locateTwostuff uses the same offset.
				transform.position = newItem_.LP .transform .position +new Vector3 (0.5f ,-3,0f );
				newItem_.stuff = gameObject;
				newItem_.StuffID =StuffID;
				Onuse = Shop_item ;
				AF.User.ShopItem[oldItem_.ItemID][oldItem_.ItemCode +6]= ("0");
				AF.User.ShopItem[newItem_.ItemID][newItem_.ItemCode +6]= StuffID .ToString ();
				newItem_.crafting =false;
				AF .MC .ResetCraftTables();
				newItem_.StartWorking();
		}
		/// <summary>
		/// Swap used when the target is occupied: this worker goes to MyShopitem and Other goes to
		/// otherShopitem. Both slots get their new IDs written directly, so no slot is cleared to
		/// 0.
		/// </summary>
		void locateTwostuff(GameObject MyShopitem ,GameObject otherShopitem,GameObject Other){
				gameObject.GetComponent<SpriteRenderer> ().sortingOrder = 1;
				CraftControl myShop = MyShopitem.GetComponent<CraftControl>();
				CraftControl otherShop  = otherShopitem.GetComponent<CraftControl>();
				newItem =MyShopitem;
				oldItem =MyShopitem;
				Other.GetComponent<StuffDrag>().newItem =otherShopitem;
				Other.GetComponent<StuffDrag>().oldItem =otherShopitem;
				Other.GetComponent<StuffDrag>().Onuse = otherShopitem ;
		Onuse = MyShopitem ;


				transform.position = myShop.LP .transform .position +new Vector3 (0.5f ,-3,0f );
				Other.transform.position = otherShop.LP .transform .position +new Vector3 (0.5f ,-3,0f );

				myShop.stuff = gameObject;
				myShop.StuffID =StuffID;
				otherShop.stuff  = Other;
			otherShop.StuffID =Other .GetComponent<StuffDrag>().StuffID;
				AF.User.ShopItem[myShop.ItemID][myShop.ItemCode +6]= StuffID .ToString ();
				AF.User.ShopItem[otherShop.ItemID][otherShop.ItemCode +6]= Other.GetComponent<StuffDrag>().StuffID .ToString ();
				myShop.crafting =false;
				otherShop .crafting =false;
				AF .MC .ResetCraftTables();
				myShop.StartWorking();
				otherShop.StartWorking();
				 
		}
		void Update(){

				if(OnDrag){
						x = Input.mousePosition.x ;
						y = Input.mousePosition.y ;
				}

				// Right-button dragging starts only when the rightdrag preference is 1 and no
				// other worker holds AF.MC.OnRightButtonDrag. This worker then claims that flag,
				// so one press moves a single worker.
				if(Input.GetMouseButton(1)&& !AF.MC.OnRightButtonDrag){
				if(PlayerPrefs.GetInt("rightdrag")!=1)
						return;
				if(Time .timeScale !=0&&AF.UI_s.button_move .GetComponent<UnityEngine .UI .Button >().interactable && AF.User.tutorial >=50  && !AF.EC .Onevent && !AF .OnAdvanturePage && AF .UI_s .CheckCurrentWindow()){
				Ray           ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit2D hit  = Physics2D.GetRayIntersection( ray, Mathf.Infinity ) ;
				          
				if( hit.collider  !=null && hit.collider .transform == transform  ){
				RightButtonDraging =1;
				AF.MC.OnRightButtonDrag =true;
				}}
				}
				if(RightButtonDraging ==1 &&Input .GetMouseButtonUp(1)){
						 RightButtonDraging=2;
				}
				if(RightButtonDraging >=1){
				CallMouseDrag();
				if(RightButtonDraging ==2){
				CallMouseUp();
				RightButtonDraging =0;
						AF.MC.OnRightButtonDrag =false;
				}}
				
				
		}
		
		void OnMouseDrag() {
		if(AF.Dragable)
		CallMouseDrag();
		}

		void CallMouseDrag(){
				if( !AF.shop_running ||!Dragable )
						return;
				if(!OnDrag){
				OnDrag =true;
				// First frame only: spawns the Shock effect 35 units above the worker and parents
				// it so it follows. It also raises the sort order over other workers, stops the
				// station the worker came from and enables the LP colliders as drop targets.
				GameObject A = (GameObject)Instantiate (AF.item.Shock,transform .position+new Vector3 (0,35,0),Quaternion .identity );
				gameObject.GetComponent<SpriteRenderer> ().sortingOrder = 5;
				AF.MC.PlayAudio(A.GetComponent<AudioSource>());
				A.transform.parent =gameObject.transform ;
				oldItem .GetComponent<CraftControl >().StopWorking();
				GameObject[] gameObjects= GameObject.FindGameObjectsWithTag ("LP");
				foreach(GameObject eachgameObject in gameObjects){
						eachgameObject .GetComponent<BoxCollider2D>().enabled =true ;       
						}
			gameObject .GetComponent <CharacterAnimator >().Animate_start(1,"surprise"); 
			}
		
				// Converts the stored mouse point, shifted 50 pixels down, to world space at depth
				// 10 from the camera.
				transform.position = Camera.main.ScreenToWorldPoint (new Vector3(x, y-50, 10));
				
				
		}

		void OnMouseUp(){
		if(AF.Dragable)
		CallMouseUp();
		}
		void CallMouseUp(){
			if( !OnDrag ) return ;
			CraftControl oldItem_;
				OnDrag =false ;
			oldItem_ = oldItem .GetComponent<CraftControl >();
			CraftControl newItem_ =newItem .GetComponent<CraftControl >();

			// LP colliders are switched off again so that idle workers stop retargeting stations.
			GameObject[] gameObjects= GameObject.FindGameObjectsWithTag ("LP");
				foreach(GameObject eachgameObject in gameObjects){
						eachgameObject .GetComponent<BoxCollider2D>().enabled =false ;       
			}
			

			// Same station when no other LP was touched, or after OnCollisionExit2D reverted
			// newItem: the worker snaps back.
			if(oldItem  == newItem){
					transform .position =newItem_.LP .transform.position ;
							LocateStuff(newItem);
							return;
			}
			//if new item already has stuff, swap them
			if(newItem_ .stuff !=null){
							// A station with ItemCode 4 that is crafting refuses the swap, and the
							// dragged worker returns where it came from.
							if(newItem_.ItemCode ==4&&newItem_.crafting){
							transform .position =oldItem_.LP .transform.position ;
							LocateStuff(oldItem);
							return;
							}
					else{
					GameObject other =newItem_ .stuff ;
					locateTwostuff(newItem,oldItem,other);
					}
			}
			else{
					// Empty target: the old station forgets this worker before LocateStuff clears
					// its slot and fills the new one.
					oldItem_.stuff =null;
					LocateStuff(newItem);
			}
				

			
			
				


		}
		void OnCollisionStay2D(Collision2D other) {
				//change the newitem
				
				if (other.gameObject .tag =="LP"){
						// An LP collider's parent is the station object that carries CraftControl.
						newItem =other.transform .parent .gameObject ;

					}
	
				
		}
			void OnCollisionExit2D(Collision2D other ) {
				if (other.gameObject .tag =="LP"){
				// Leaving an LP falls back to the starting station, so a drop in empty space
				// returns the worker.
				newItem =oldItem;
					}
		}
}
