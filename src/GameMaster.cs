/*
 * Drives app startup and launch-link handling from one MonoBehaviour exposed through a static
 * Instance. Start initializes the platform layer and video ads, broadcasts OnInit and then OnStart
 * down this GameObject's hierarchy, and a frame later dispatches START_UP_READY. TryCheck and
 * HandleOpenURL both parse a link into a command taken from the host and parameters taken from the
 * query, but only HandleOpenURL goes on to act on the command.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GameMaster : MonoBehaviour 
{
	public bool autoTest = false;
    bool hasChecked = false;

    public static GameMaster Instance { get; private set; }

    void Awake() 
	{
        // Each Awake overwrites Instance, so when several GameMasters exist the most recently
        // awakened one wins; OnDestroy sets it back to null.
        Instance = this;
	}
    void OnDestroy()
    {
        Instance = null;
    }

	// Use this for initialization
	void Start () 
	{
	    Reg.PlatformAPI.Initialize();
	    VideoController.Instance.Setup(Foundation.AndroidAdBridge.Instance);
	    Reg.PlatformAPI.GetConfigString(false);
        
        // BroadcastMessage reaches every MonoBehaviour on this GameObject and its children, and
        // OnInit always finishes before OnStart begins. DontRequireReceiver stops Unity from
        // logging an error when no component defines the method.
        BroadcastMessage("OnInit", SendMessageOptions.DontRequireReceiver);
        BroadcastMessage("OnStart", SendMessageOptions.DontRequireReceiver);

        StartCoroutine(DoAsyncAction());
    }

    IEnumerator DoAsyncAction()
    {
        // Waiting one frame lets the Start methods of other scene objects run before
        // START_UP_READY is dispatched.
        yield return null;
        Reg.EventDispatcher.DispatchEvent(EventName.START_UP_READY);
    }

	// Update is called once per frame
	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnEscape();
		}
    }

	void OnEscape () 
	{
	}

    public string OpenCommand { get; private set; }
    public Dictionary<string, string> OpenParameters { get; private set; }

    public void TryCheck()
    {
        // The flag means the launch URL is read at most once per instance, however often TryCheck
        // is called.
        if (hasChecked)
        {
            return;
        }
        hasChecked = true;

        var launchUrl = GetLaunchUrl();
        if (!string.IsNullOrEmpty(launchUrl))
        {
            ParseOpenUrl(launchUrl);
        }
    }

    string GetLaunchUrl()
    {
        return Reg.PlatformAPI.GetLaunchUrlString();
    }

    bool ParseOpenUrl(string url)
    {
        OpenCommand = null;
        OpenParameters = null;

        if (string.IsNullOrEmpty(url))
        {
            return false;
        }

        //example:
        //pet://gift?key=value&key2=val2&key3=val3
        //pet:// is a open schema&host domain
        //gift is the "command"
        //?key=value&... is parameters
        var uri = new Uri(url);
        string command = uri.Host;
        if (string.IsNullOrEmpty(command))
        {
            return false;
        }

        OpenCommand = command;
        OpenParameters = ParseQueryParameters(uri);
        return true;
    }

    Dictionary<string, string> ParseQueryParameters(Uri uri)
    {
        // Example: the query "?a=1&b=2;a=3&c=x=y&d" gives a:"1,3", b:"2", c:"x=y", d:"". Repeated
        // keys are joined with commas, and extra '=' pieces are rejoined into the value.
        // RemoveEmptyEntries drops empty pieces, so "k==v" yields "v". With no query the method
        // returns null, not an empty dictionary.
        if (uri == null || uri.Query.Length == 0)
        {
            return null; 
        }
		//将uri.Qurey去掉一个?字符，然后根据；=拆分
		//拆分项用&和；分割
        return uri.Query.TrimStart('?').Split(new[] {'&', ';'}, StringSplitOptions.RemoveEmptyEntries)
            //parameter=value
            .Select(parameter => parameter.Split(new[] {'='}, StringSplitOptions.RemoveEmptyEntries))
            .GroupBy(parts => parts[0],
                parts => parts.Length > 2 ? string.Join("=", parts, 1, parts.Length - 1) :
                    parts.Length > 1 ? parts[1] : "")
            .ToDictionary(grouping => grouping.Key, grouping => string.Join(",", grouping.ToArray()));
    }

    void HandleOpenURL(string url)
    {
        if (ParseOpenUrl(url))
        {
            HandleOpenCommand(OpenCommand, OpenParameters);
        }
    }

    void HandleOpenCommand(string command, Dictionary<string, string> parameters)
    {
        // Only the giftcode command is acted on, and only when a code parameter is present; the
        // bool from TryVerifyGiftCode is discarded.
        if ("giftcode" == command)
        {
            if (null == parameters || !parameters.ContainsKey("code"))
            {
                return;
            }

            var code = parameters["code"];
            TryVerifyGiftCode(code);
        }
    }

    public bool TryVerifyGiftCode(string giftcode)
    {
        return Reg.PlatformAPI.TryVerifyGiftCode(giftcode);
    }

    void OnGiftCodeVerificationCallback(string value)
    {
    }

    void OnGiftCodeVerificationError(string value)
    {
    }

    void OnReUpdate()
    {
    }

    void OnLevelInfoUpdate(string levelString)
    {
    }

    void OnHomeConfigRefreshCallback(string configString)
    {
    }

    void OnKeywordCallback(string keyword)
    {
    }

    public void OnTimestampSynced(string time)
    {
        MonoSingleton<SyncData>.Instance.OnTimestampSynced(time);
    }

    void OnApplicationPause(bool pauseStatus)
    {
    }
}
