/*
 * Downloads a JSON news feed in a coroutine and, when the body has changed, appends News and
 * Videos entries according to each item's first category. read must run as a coroutine; callers
 * wait for finished, then check ErrorFlag and NoChangesFlag. The lists are never cleared here, so
 * each changed download adds to the earlier entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;


public class JsonMagic : MonoBehaviour {
  public bool finished = false;
  public bool NoChangesFlag = false;
  public bool ErrorFlag = false;
  public ArrayList newsList = new ArrayList();
  public ArrayList videoList = new ArrayList();
	
  /// <summary>
  /// Holds the last body received, used to detect an unchanged feed.
  /// </summary>
  string mLastText = string.Empty;
  
  // read json file
  public IEnumerator read()
  {  
	 finished = false;
	 ErrorFlag = false;

	 string url = "http://news-feed.example/feed/news.json";
	 WWW www = new WWW(url);	
	 // The timeout is measured in real time. If it passes while the request is still pending,
	 // isDone is false and the else branch reports an error.
	 float end_time = Time.realtimeSinceStartup+7.0f;
	 while (www.isDone == false && Time.realtimeSinceStartup < end_time) {
		yield return null;
	 }

	 if (www.isDone == true && www.error == null) {
		ErrorFlag = false;
		// An identical body skips parsing. mLastText is updated even when parsing fails, so a bad
		// feed is not parsed again until it changes.
		if (mLastText != www.text) {
		  NoChangesFlag = false;
		  // An error here means no item matched a known category.
		  ErrorFlag = !LoadFeed(DecodeHtmlChars(www.text));
		} else {
		  NoChangesFlag = true;
		}
		mLastText = www.text;
	 } else {
		ErrorFlag = true;
		NoChangesFlag = true;
		Debug.Log("JSON ERROR: " + www.error);
	 }
	 finished = true;
  }
  
  bool LoadFeed(string jsonString)
  {
	 bool newsFlag = false;
	 bool videoFlag = false;
	 PrirorioJsonMapper json = new PrirorioJsonMapper(jsonString);

	 for(int i = 0; i < json.Count; i++) {
		// Only the first category of each item decides its kind. Items with other first categories
		// are skipped.
		if (json.GetValue(i, "categories", 0) == "News-App" ||
		  json.GetValue(i, "categories", 0) == "App-Formulare"
		) {
		  News news = new News();

		  if (json.GetValue(i, "categories", 0) == "App-Formulare") {
			 news.type = "external";
			 news.thumbPath = StripStuff(json.GetValue(i, "thumbnail"));
			 print(i + " thumbPath " + news.thumbPath);
		  } else {
			 news.type = "normal";
		  }

		  // int.Parse and DateTime.Parse throw on malformed values, which ends the coroutine
		  // before finished is set.
		  news.id 			= int.Parse(json.GetValue(i,"id"));
		  news.title 		= json.GetValue(i, "title");
		  news.imagePath 	= GetFirstImage(json.GetValue(i, "content"));
		  news.excerpt 		= StripStuff(json.GetValue(i, "excerpt"));
		  news.content 		= StripStuff(json.GetValue(i, "content"));
		  news.date 		= DateTime.Parse(json.GetValue(i, "date"));
		  news.permaLink 	= StripStuff(json.GetValue(i, "permalink"));
		  newsList.Add(news);
		  newsFlag = true;
		} else if (json.GetValue(i, "categories", 0) == "App-Galerie") {
		  Videos video = new Videos();
		  video.id 		= int.Parse(json.GetValue(i,"id"));
		  video.title 	= json.GetValue(i, "title");

		  string content = json.GetValue(i, "content");
		  // The first HTML comment holds the thumbnail, and the remaining content is the video
		  // path. For example, "<!-- a.jpg -->clip.mp4" gives "a.jpg" and "clip.mp4". Without a
		  // comment, both stay empty.
		  string regex = "<!--*(.*?)-->";
		  MatchCollection matchList = Regex.Matches(content, regex, RegexOptions.IgnoreCase | RegexOptions.Singleline);
		  if (matchList.Count > 0) {
			 string thumbPath = matchList[0].ToString().Replace("<!--", string.Empty).Replace("-->", string.Empty);
			 string videoPath = content.Replace(matchList[0].ToString(), string.Empty);
			 video.thumbPath = thumbPath.Trim();
			 video.videoPath	= videoPath.Trim();
		  }

		  videoList.Add(video);
		  videoFlag = true;
		}
	 }

	 if (newsFlag || videoFlag) {
		return true;
	 }
	 return false;
  }

  string GetFirstImage(string text)
  {
	 string regex = "<img.*?src=\"(.*?)\"";
	 MatchCollection matchList = Regex.Matches(text, regex, RegexOptions.IgnoreCase | RegexOptions.Singleline);
	 if (matchList.Count > 0) {
		string imgTag =  matchList[0].ToString();
		// The greedy second pattern stops at the last quote in the lazily matched tag, which is
		// the src closing quote. For example, <img class="x" src="a.png" gives "a.png". With no
		// image, the result is null.
		return new Regex("src=\"(.*)\"").Match(imgTag).Groups[1].ToString();
	 }
	 return null;
  }
  
  string StripStuff(string text)
  {
	 // Tags are removed first, then entities, then bracketed codes. For example, "<p>Hi
	 // [b]you</p>" becomes "Hi you".
	 text = RemoveBetween(text, '<', '>');
	 text = RemoveBetween(text, '&', ';');
	 text = RemoveBetween(text, '[', ']');
	 return text.Trim();
  }
  
  string RemoveBetween(string s, char begin, char end)
  {
	 // Both delimiters are escaped for the pattern. The lazy match ends at the nearest closing
	 // character, and an opener with no closer is kept.
	 return new Regex(string.Format("\\{0}.*?\\{1}", begin, end)).Replace(s, string.Empty);
  }

  string DecodeHtmlChars(string source)
  {
	 // Turns decimal entities into characters, for example "A&#38;B" into "A&B". A piece with no
	 // ';', or not a decimal number before it, keeps its "&#".
	 string[] split = source.Split(new string[] { "&#"}, StringSplitOptions.None);

	 // The loop starts at 1 because split[0] is the text before the first "&#".
	 for (int i=1; i < split.Length; i++)
	 {
		int p = split[i].IndexOf(';');
		if (p < 0) {
		  split[i] = "&#" + split[i];
		  continue;
		}
		// The text up to the first ';' is parsed as base 10. A hex form such as "x41" fails and is
		// restored by the catch.
		string digit = split[i].Substring(0,p);

		try
		{
		  split[i] = (((char)Convert.ToInt32(digit, 10)).ToString()) + split[i].Substring(p+1);
		}
		catch 
		{
		  split[i] = "&#" + split[i];
		}
	 }

	 return string.Join(string.Empty, split);
  }
}
