/*
 * Plain data holders that the feed loader fills: News for articles and form items, Videos for
 * gallery items. String fields start empty, though imagePath can become null.
 */
using UnityEngine;
using System;

public class News {
  public int id;
  public DateTime date;
  public string type 		= string.Empty;
  public string title 		= string.Empty;
  public string excerpt 	= string.Empty;
  public string content 	= string.Empty;
  public string imagePath 	= string.Empty;
  public string thumbPath 	= string.Empty;
  public string permaLink 	= string.Empty;
}

public class Videos {
  public int id;
  public string title 		= string.Empty;
  public string videoPath 	= string.Empty;
  public string thumbPath 	= string.Empty;
}
