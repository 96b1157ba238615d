using UnityEngine;
using System.Collections;

/// <summary>
/// Builds Measurement Protocol hit URLs and hands them to IAS_Manager. Device and app fields are
/// read once per instance.
/// </summary>
public class IAS_Analytics {

	//this values are always added.
	string SWH;// screen resolution	
	string DID;// Device ID 
	string PID;// Google Analytics ID
	string BID;// Bundle ID 
    string AVR;// App Version
	string SLA;
    
	//this constructor fills the fixed parameters.
	public IAS_Analytics(){

		// Captured once, so later resolution changes are not reported.
		SWH = Screen.width + "x" + Screen.height;
		DID = WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier);
		PID = WWW.EscapeURL("UA-00000000-00");
		// IAS_Manager.Instance must exist before construction.
		BID = WWW.EscapeURL(IAS_Manager.Instance.BundleID);	
        AVR = WWW.EscapeURL(IAS_Manager.Instance.AppVersion);
		SLA = Application.systemLanguage.ToString().ToLower();
	}
	
    /*
     * Calles to send an event to the Google Analytics server. 
     *  Param 1: Event category
     *  Param 2: Event action
     *  Param 3: Event label
     *  Param 4: Event value
    */
	public void LogEvent(string C, string A, string L = null, int V = 0){
		
        C = WWW.EscapeURL(C);//Event category
        A = WWW.EscapeURL(A);//action
        // Escaping keeps & and = in caller text from splitting query parameters.
        L = WWW.EscapeURL(L);//label

        string reqURL = string.Empty;

        reqURL += "https://www.google-analytics.com/collect?v=1";
		reqURL += "&ul="+SLA;//UserLanguage
		reqURL += "&t=event";//HitType: Event
		reqURL += "&sr="+SWH;//ScreenResolution
		reqURL += "&an="+  BID;//AppName
		reqURL += "&tid="+ PID;//TrackerID
        reqURL += "&aid="+ BID;//AppID
        // The device identifier is the client ID, so hits from one device count as one user.
        reqURL += "&cid="+ DID;//ClientID = DeviceID
		reqURL += "&_u=.sB";
        reqURL += "&av="+ AVR;//AppVersion
		reqURL += "&_v=ma1b3";
		
        //Event information reqURL
        reqURL += "&ec="+C;//EventCategory
		reqURL += "&ea="+A;//EventAction
		reqURL += "&ev="+V;//Event value
		reqURL += "&el="+L;//EventLabel
		
        // qt is in milliseconds, so the hit is reported as having happened 2.5 s earlier.
        reqURL += "&qt=2500";	//Queue time
		reqURL += "&z=" + Random.Range(0, int.MaxValue);		//cache buster
		
        IAS_Manager.Instance.ProcessRequest(reqURL);
	}
	
    /*
     * Log an error and will be displayed at Reports -> Crashes and Errors
     *  Param 1: Description
     *  Param 2: isFatal
     */
	public void LogError(string D, bool F = false){

        D = WWW.EscapeURL(D);//Error description

        string reqURL = string.Empty;
		reqURL += "https://www.google-analytics.com/collect?v=1";
        reqURL += "&ul="+SLA;
		reqURL += "&t=exception";
		reqURL += "&sr="+SWH;
		reqURL += "&an="+ BID;
        reqURL += "&tid="+ PID;
        reqURL += "&aid="+ BID;
        reqURL += "&cid="+ DID;
		reqURL += "&_u=.sB";
        reqURL += "&av="+AVR;
		reqURL += "&_v=ma1b3";
		
		//Exception information
		reqURL += "&exd="+D;// Description
		reqURL += "&exf="+(F?1:0);// isFatal
		
		reqURL += "&qt=2500";//Queue time
		reqURL += "&z=" + Random.Range(0, int.MaxValue);		//cache buster
		
        IAS_Manager.Instance.ProcessRequest(reqURL);
	}
}
