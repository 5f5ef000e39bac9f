using System.IO;
using System.Net;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Connectivity probes. Every method blocks the calling thread until its request finishes or fails.
/// </summary>
public class CheckInternet : MonoBehaviour
{
    bool internet;
    // Use this for initialization
    void Start()
    {
        // The result is discarded. The call only prints the fetched prefix.
        IsInternetConnected();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// True if any response stream opens. Any exception, including an error status, counts as
    /// offline.
    /// </summary>
    public bool HasConnection()
    {
        try
        {
            using (var client = new WebClient())
            {
                using (client.OpenRead("http://www.google.com"))
                {
                    return true;
                }
            }
        }
        catch
        {
            return false;
        }
    }

    bool CheckConnection(string URL)
    {
        try
        {
            // A 5 s timeout. Only status 200 counts; redirects and other codes return false.
            HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create(URL);
            myRequest.Timeout = 5000;
            myRequest.Credentials = CredentialCache.DefaultNetworkCredentials;
            HttpWebResponse myResponse = (HttpWebResponse)myRequest.GetResponse();
            if (myResponse.StatusCode == HttpStatusCode.OK)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        catch
        {
            return false;
        }

    }

    /// <summary>
    /// An empty result means the request failed. Content without the expected marker is treated as
    /// a captive or login page rather than a working connection.
    /// </summary>
    public bool IsInternetConnected()
    {
        string htmlText = GetHtmlFromUri("http://google.com");
        print("web " + htmlText);
        if (htmlText == string.Empty)
        {
            // no internet
            return false;
        }
        else if (!htmlText.Contains("schema.org/WebPage"))
        {
            // redirecting to 3G authentication page, meaning no internet
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Returns at most the first 80 characters of a 2xx response, or empty on any failure. A body
    /// shorter than 80 leaves NUL characters padding the result out to 80.
    /// </summary>
    public string GetHtmlFromUri(string resource)
    {
        string html = string.Empty;
        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
        try
        {
            using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
            {
                bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
                if (isSuccess)
                {
                    using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                    {
                        //We will read data via the response stream
                        char[] cs = new char[80];
                        // ReadBlock waits for all 80 characters (or the end), however the body
                        // arrives in chunks.
                        reader.ReadBlock(cs, 0, cs.Length);
                        foreach (char ch in cs)
                        {
                            html += ch;
                        }
                    }
                }
            }
        }
        catch
        {
            return string.Empty;
        }
        return html;
    }
}
