/*
 * Types out a mission title and description one character at a time, with a typewriter sound for
 * each description character. setValuesForLevel picks the strings for a level index from t_src and
 * d_src and restarts the reveal through reset. FixedUpdate then adds one character to each text
 * every second fixed step, pausing while Persistent's second camera is enabled. The growing
 * description is re-wrapped by FormatString at each step and copied to a second GUIText.
 */
using UnityEngine;

public class BriefReader : MonoBehaviour {
	public string[] t_src,d_src;
	public string titleString = "example title";
	public string contentString = "example content";
	
	[HideInInspector]
	private string titleWorking = string.Empty;
	[HideInInspector]
	private string contentWorking = string.Empty;
	
	public GUIText titleFont,titleFontb;
	public GUIText contentFont,contentFontb;
	
	private int titleCount = 0;
	private int contentCount = 0;
	
	private int frameCount = 0;
	
	public static BriefReader self;
	
	public static void reset(){
		self.frameCount = 0;
		self.contentCount = 0;
		self.titleCount = 0;
	}
	
	public static void setValuesForLevel(int i){
		reset();
		// i must be a valid index into both t_src and d_src.
		self.titleString = "Mission: "+self.t_src[i];
		self.contentString = ""+self.d_src[i];
	}
	void FixedUpdate(){ // similar to update, but constant
		// Characters appear only on every other step, so a 60-character description takes 120
		// fixed steps to finish.
		if (frameCount%2 == 0 && !Persistent.self.secondCamera.enabled){
			if (titleCount < titleString.Length){
				titleCount++;
				titleWorking = string.Empty;
				for (int i = 0;i<titleCount;i++){
					titleWorking += titleString[i];
				}
				titleFont.text = titleWorking;
				titleFontb.text = titleWorking;
			}
			
			if (contentCount < contentString.Length){
				contentCount++;
				contentWorking = string.Empty;
				for (int i = 0;i<contentCount;i++){
					contentWorking += contentString[i];
				}
				FormatString(contentWorking,contentFont,contentFontb);
				SoundHandler.playClip(SoundHandler.self.clip_typewriter,true);
			}
			
			if (ignoreEscapeCount > -1){
				ignoreEscapeCount--;
			}
		}

		frameCount++;
	}
	
	void Awake(){
		self = this;
	}
	
	void Start () {
		self = this;
	}
	
	int ignoreEscapeCount = -1;
	bool escWasDown = false;
	// Update is called once per frame
	void Update () {
		Persistent.checkEscapeKeyForExitScreen();
	}
	
	/// <summary>
	/// Greedy word wrap. Each word is appended and the GUIText is measured, and if the rendered
	/// width exceeds 80% of the screen the word moves to a new line. Its preceding space stays at
	/// the end of the previous line. The first word is not trimmed.
	/// </summary>
	void FormatString(string text,GUIText block,GUIText block2){
		string[] words = text.Split(' ');
		string final = string.Empty;
		float MAX_WIDTH = Screen.width*0.8f;
		int lineBreaks = 0;
		
		for (int i=0; i<words.Length; i++) {
			string word = words[i].Trim();
			// Word is first word so add it.
			if (i == 0) {
				final = words[0];
				block.text = final;
			}
			if (i > 0){
				// This is not the first word so add a space and then the word.
				final += " " + word;
				block.text = final;
			}
		 
			// Get rect of text.
			if (block.GetScreenRect().width > MAX_WIDTH) {
				//Spilt the string at this point and insert a \n
				final = final.Substring(0, (final.Length -word.Length));
				final += '\n' + word;
				lineBreaks++;
				block.text = final;
			}
		}
		block2.text = block.text;
	}
}
