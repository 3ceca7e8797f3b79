/*
 * Decides whether the internet is reachable and reports the answer through OnInternetCheckerDone.
 * StartChecking first consults Application.internetReachability, then starts either a Ping to
 * ipAddress or a WWW request to urlAddress. Update polls whichever is pending each frame until it
 * answers or waitingTime seconds pass. Setting the ping or www field to null ends polling, so a
 * finished check reports only once.
 */
using UnityEngine;

public class InternetChecker : MonoBehaviour {

	public delegate void OnInternetCheckerDoneDelegate( bool isInternet );
	public event OnInternetCheckerDoneDelegate OnInternetCheckerDone;

	public bool allowCarrierDataNetwork = true;

	public AddressCheckMode checkMode;
	
	public string ipAddress = "8.8.8.8";
	public string urlAddress = "http://www.google.com";
	[Range(1,5)]
	public float waitingTime = 2.0f;

	public bool startCheckingOnStart = true;

	private Ping ping;
	private WWW www;
	private float pingStartTime;

	public void Start () {
		
		if ( startCheckingOnStart ) {

			StartChecking();
		}
	}
	
	public void Update()
	{
		// Only the field matching the current mode is polled, so changing checkMode during a check
		// leaves the started request unread.
		if ( checkMode == AddressCheckMode.URL )
		{
			UpdateUrlMode();
		}
		else
		{
			UpdateIpMode();
		}
	}
	
	public void StartChecking()
	{
		bool isNetworkAvailable;

		switch (Application.internetReachability) {
			
		case NetworkReachability.ReachableViaLocalAreaNetwork: // Reachable via local network traffic. (e.g. Wi-Fi)
			
			isNetworkAvailable = true;

			break;
			
		case NetworkReachability.ReachableViaCarrierDataNetwork: // Reachable via carrier's wide area network data service.
			
			// Carrier data counts only when allowCarrierDataNetwork is set; otherwise the check
			// reports false at once without contacting anything.
			isNetworkAvailable = this.allowCarrierDataNetwork;

			break;
			
		default:
			
			isNetworkAvailable = false;
			
			break;
		}
		
		if ( ! isNetworkAvailable )
		{
			InternetIsNotAvailable();

			return;
		}
		
		if ( checkMode == AddressCheckMode.URL )
		{
			StartUrlMode();
		}
		else
		{
			StartIpMode();
		}
		
		// Recorded after the request starts; both update modes compare Time.time against it.
		this.pingStartTime = Time.time;
	}

	private void InternetIsNotAvailable() {
		
		Debug.Log( "No Internet :(" );

		if ( OnInternetCheckerDone != null ) {

			OnInternetCheckerDone( false );
		}
	}

	private void InternetAvailable() {
		
		Debug.Log( "Internet is available! ;)" );
		
		if ( OnInternetCheckerDone != null ) {
			
			OnInternetCheckerDone( true );
		}
	}
	
	private void StartIpMode()
	{
		ping = new Ping( ipAddress );
	}
	
	private void StartUrlMode()
	{
		www = new WWW( urlAddress );
	}
	
	private void UpdateIpMode()
	{	
		if ( ping != null )
		{	
			Debug.Log( "UpdateIpMode" );

			bool stopCheck = true;

			// A finished ping is reported as available only if it returned a reply time.
			if ( ping.isDone ) {

				Debug.Log( "UpdateIpMode isDone" );

				if ( ping.time >= 0 ) {

					InternetAvailable();
				}
				else {

					InternetIsNotAvailable();
				}
			}
			else if (Time.time - this.pingStartTime < waitingTime) {
				
				// Still within waitingTime, so the ping is kept and checked again next frame.
				stopCheck = false;
			}
			else {

				Debug.Log( "UpdateIpMode not available" );

				InternetIsNotAvailable();
			}
			
			if ( stopCheck ) {

				ping = null;
			}
		}
	}
	
	private void UpdateUrlMode()
	{
		if ( www != null )
		{ 
			bool stopCheck = true;
			
			// A finished request counts as success unless it failed before any server answered
			// (a network or DNS error); an HTTP error status still means the server was reached.
			if ( www.isDone )
			{
				if ( string.IsNullOrEmpty( www.error ) || www.responseHeaders.Count > 0 )
				{
					InternetAvailable();
				}
				else
				{
					InternetIsNotAvailable();
				}
			}
			else if (Time.time - this.pingStartTime < waitingTime)
			{
				stopCheck = false;
			}
			else
			{
				InternetIsNotAvailable();
			}
			
			if ( stopCheck )
			{
				www = null;
			}
		}
	}
}
