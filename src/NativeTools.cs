/*
 * Android-only helpers that call into Java through Unity's bridge. doToast shows a short toast on
 * the UI thread, and getDate opens a date picker on the UI thread, preset to the last chosen date.
 * getDate returns nothing: a picked date arrives later through DateCallback, which stores it in
 * selectedDate.
 */
using UnityEngine;

public class NativeTools : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public static void doToast(string inString){
		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaClass toast = new AndroidJavaClass("android.widget.Toast");
		AndroidJavaObject javaString = new AndroidJavaObject("java.lang.String", inString);
		activity.Call("runOnUiThread", new AndroidJavaRunnable(()=>{
			// Duration 0 is Android's short toast length.
			AndroidJavaObject toastObject = toast.CallStatic<AndroidJavaObject>("makeText", activity, javaString, 0);
			toastObject.Call("show");
		}));
	}
	
	private class DateCallback : AndroidJavaProxy {

	    public DateCallback () : base("android.app.DatePickerDialog$OnDateSetListener") {}
	  void onDateSet(AndroidJavaObject view, int year, int monthOfYear, int dayOfMonth){
	      // Android months are zero-based, so one is added here and subtracted again when the
	      // picker is preset.
	      selectedDate = new System.DateTime(year, monthOfYear +1, dayOfMonth);
	   }
	}
	
	/// <summary>
	/// Starts as the current time and changes only when the user confirms a date in the picker.
	/// </summary>
	static System.DateTime selectedDate = System.DateTime.Now;
	public static void getDate(){
		AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>{
			int year = selectedDate.Year;
			int month = selectedDate.Month -1 ;
			int day = selectedDate.Day;
			DateCallback dateCallback = new DateCallback();
	       AndroidJavaObject dp = new AndroidJavaObject("android.app.DatePickerDialog", activity, 
	       dateCallback, year, month, day);
	       dp.Call("show");
		}));
  	
	}
}
