/*
 * Fetches a URL synchronously, blocking until the response arrives, and returns at most the first
 * 80 characters of the body; a status outside 200 to 298 or any exception in the request gives an
 * empty string.
 */
using UnityEngine;
using System.Net;
using System.IO;

public class CheckMyConnection : MonoBehaviour {



	// Use this for initialization
	void Start () {
	
	}


	/// <summary>
	/// Gets the html from URI.
	/// </summary>
	/// <param name="resource">Resource.</param>
	public static string GetHtmlFromUri(string resource){
		string html = string.Empty;
		// Create sits outside the try, so a malformed URI throws to the caller.
		HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
		try{
			using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse()){
				bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
				if(isSuccess){using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
					{
						char[] cs = new char[80];
						int count = sr.ReadBlock(cs, 0, cs.Length);						for (int i = 0; i < count; i++){
							html +=cs[i];
						}
					}
				}
			}
		}catch{
			
			return string.Empty;
		}

		return html;

	}
}
