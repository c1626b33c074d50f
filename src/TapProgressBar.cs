/*
 * Shows a close-combat tap bar: each toggle of the CLOSE_COMBAT_BUTTON menu item adds 20 to a
 * counter that drains every frame. IsFilled reports a counter above 99, or true under god mode.
 * While draw is set, the button is kept active and the bar is drawn; otherwise the button is
 * deactivated.
 */
using UnityEngine;

public class TapProgressBar : MonoBehaviour {
 
	public Vector2 pos = new Vector2(20,40);
	public Vector2 size = new Vector2(60,20);  
	public Texture2D emptyTex;
	public Texture2D fullTex;
	public bool draw = true;
	
	private const float refDimX = 1136f;
	private const float refDimY = 640f;
	
    [HideInInspector]
	public float barDisplay;
	private ManagerMenu.MenuManagerItem TapButton;

 	[HideInInspector]
    public EnemyController callerComponent;	
   
    [HideInInspector]
    		float counter;
 
	void Start(){
		ManagerMenu uiManager = GameObject.FindObjectOfType<ManagerMenu>();
		if(uiManager != null){
			TapButton = uiManager.GetItemById(Menu.ItemId.CLOSE_COMBAT_BUTTON);
			if(TapButton != null){
				// Removed again in OnDestroy so the menu item keeps no handler for a destroyed
				// bar.
				TapButton.toggle += FillCounter;
			}
		}
	}

	void OnDestroy(){
		if(TapButton != null){
			TapButton.toggle -= FillCounter;
		}
	}
 
	void OnGUI(){
		if(draw){
			GUI.depth = GuiLayerManager.HUD_BG;
			float xscale = Screen.width/refDimX;
			float yscale = Screen.height/refDimY;

			Rect rect = new Rect(0, 0, size.x*xscale,size.y*yscale);

			GUI.BeginGroup (new Rect (pos.x*xscale, pos.y*yscale, size.x*xscale, size.y*yscale));
			GUI.DrawTexture(rect, emptyTex, ScaleMode.StretchToFill);

			// Clipping to barDisplay of the width crops fullTex rather than squeezing it.
			GUI.BeginGroup (new Rect (0, 0, size.x * barDisplay*xscale, size.y*yscale));
			GUI.DrawTexture(rect, fullTex, ScaleMode.StretchToFill);
			GUI.EndGroup ();
			GUI.EndGroup ();
			return;
		}
	}
	
	void Update(){
		if(draw){
			if(TapButton != null && !TapButton.isActive){
				TapButton.isActive = true;
			}
			barDisplay = counter*0.01f;
			
			// Drains 360 units per second, but only strictly inside 0 to 100, so a counter that
			// reaches 100 stays full.
			if (counter < 100 && counter > 0)
				counter -= (3.6f*Time.deltaTime)*100;
			
			if(counter < 0)
				counter = 0;
			
			if(counter > 100)
				counter = 100;
		
		}else{
			if(TapButton != null && TapButton.isActive){
				TapButton.isActive = false;
			}
		}
	}
	
	public void Reset(){
		counter = 0;
	}
	
	public bool IsFilled{
		get{
			if(GameSettings.instance.GodMode){
				return true;
			}
			return counter > 99;
		}
	}
	
	public void FillCounter(bool dummy){
		counter +=20;
		
	}
}
