/*
 * Collects analytics events and posts them in JSON batches. Track stamps each hashtable with a
 * time and a generator tag and queues it. SendAll runs two seconds after Start and every ten
 * seconds after that. It fills in missing project and user IDs from Game.Me and waits while either
 * ID is zero or the queue is empty. Otherwise it encodes context, time and events, clears the
 * queue and starts Upload. Instance creates the host object on first access and keeps it across
 * scene loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

using ContextKeyTypes = System.Collections.Hashtable;

public class EventStream : MonoBehaviour
{
	public static uint ProjectID = 0;
	public static uint UserID = 0;

	public static string SessionID;
	public static string TrackingID;
	
	private static EventStream instance;
	
	public static EventStream Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new GameObject("EventStream").AddComponent<EventStream>();
				DontDestroyOnLoad(instance.gameObject);
			}
			
			return instance;
		}
	}

	void Start()
	{
		InvokeRepeating("SendAll", 2, 10);
	}

	private readonly ArrayList events = new ArrayList();

	public void Track(ContextKeyTypes attributes)
	{
		attributes["time"] = TimestampNow;
		attributes["generator"] = "bsgo.client.unity";

		events.Add(attributes);
	}

	void SendAll()
	{
		if (ProjectID <= 0)
		{
			ProjectID = Game.Me.ChatProjectID;
		}

		if (UserID <= 0)
		{
			UserID = Game.Me.ServerID;
		}

		if(events.Count == 0 || ProjectID == 0 || UserID == 0)
			return;
		
		var payload = new Hashtable
		{
			{"context", Context},
			{"time", TimestampNow},
			{"events", this.events}
		};
		
		var content = JSON.JsonEncode(payload);
		this.events.Clear();
		
		StartCoroutine(Upload(content));
	}
	
	private long TimestampNow
	{
		get
		{
			// Seconds since the epoch as seen in local time, truncated to a whole number.
			return (long)(DateTime.Now - new DateTime(1970, 1, 1).ToLocalTime()).TotalSeconds;
		}
	}
	
	private ContextKeyTypes context;
	private ContextKeyTypes Context
	{
		get
		{
			return context ?? (context = new ContextKeyTypes {{"pid", ProjectID}, {"uid", UserID}});
		}
	}

	private Dictionary<string, string> headers;
	private Dictionary<string, string> Headers
	{
		get
		{
			return headers ?? (headers = new Dictionary<string, string> {{"Content-Type", "text/json"}});
		}
	}

	private IEnumerator Upload(string content)
	{
		if(Application.isEditor)
			Debug.Log("Logging to EventStream: " + content);

		byte[] post = Encoding.UTF8.GetBytes(content);
		// For example, UserID 13 gives 13 % 8 + 1 = 6, one of eight numbered hosts.
		var trackingServerId = (UserID % 8) + 1;
		string url = "https://eventstream-weblog-0" + trackingServerId + ".tracking.example/json.php";
		
		WWW www = new WWW(url, post, Headers);
		
		yield return www;
		
		if(www.error != null)
		{
			Debug.LogError(www.error);
		}
	}
}
