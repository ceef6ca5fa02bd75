/*
 * Wraps the list of retention items read from the JSON key RetantionItem, and looks items up by
 * their position in that list.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class RetantionConfig{
	
	[JsonProperty("RetantionItem")]
	List<RetantionItem> retantionItems = new List<RetantionItem>();

	public RetantionConfig(){

	}

	public RetantionConfig(List<RetantionItem> retantionItems){
		this.retantionItems = retantionItems;
	}

	public List<RetantionItem> getRetantionItems(){
		return retantionItems;
	}

	public void setRetantionItems(List<RetantionItem> retantionItems){
		this.retantionItems = retantionItems;
	}

	/// <summary>
	/// The id is a list index, so any value outside 0 to Count-1 throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public RetantionItem getRetantionItemById(int id){
		return retantionItems[id];
	}


}
