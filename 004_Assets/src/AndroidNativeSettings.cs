/*
 * Holds local notification and vibration settings in a ScriptableObject, reached through a cached
 * Instance that loads the asset by name from Resources.
 */
using UnityEngine;

public class AndroidNativeSettings : ScriptableObject {
	
	private static AndroidNativeSettings instance = null;
	public const string ANSettingsAssetName 	     = "AndroidNativeSettings";
	public const string ANSettingsPath 	 	     = "LocalNotificationsSettings/Resources";
	public const string ANSettingsAssetExtension       = ".asset";

	public bool EnableVibrationLocal = false;
	public string LocalNotificationSmallIcon;
	public string LocalNotificationLargeIconName;
	public string LocalNotificationSoundName;
	public bool ShowWhenAppIsForeground = true;


	public static AndroidNativeSettings Instance
	{
		get {
			
			if(instance == null) {
				instance = Resources.Load(ANSettingsAssetName) as AndroidNativeSettings;
				
				// With no such asset in any Resources folder, an in-memory instance holding the
				// field defaults is cached instead.
				if (instance == null) {
					instance  = ScriptableObject.CreateInstance<AndroidNativeSettings> ();
				} 
			}
			return instance; 
		} 
	} 
} 
