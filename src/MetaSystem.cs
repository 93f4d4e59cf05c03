using UnityEngine;
using System.Collections.Generic;
using System;


/// <summary>
/// ShouldShowOnStart is static, so all three schedules share one value, set by whichever download
/// finishes last.
/// </summary>
public class MetaSystem : MonoBehaviour {
	public static bool ShouldShowOnStart{get;protected set;}
	public int InitialGame {get;set;}
	public System.Collections.Generic.List<int> GameIncrement {get; protected set;}
	
	protected string url;	// The URL where we`re going to get the info.
	
	protected int _currentGameIndex;	// Index so we don't check for more than one increment in the same game.
	
	protected LitJson.JsonData _jsonInfo; // The info read from the URL in JSON format.
	
	internal int gamesPlayedInSession;
	
	// This method is called by the derived classes after getting the Json info from the server as well as the 'showOnStart' boolean.
	protected List<int> ParseStringToIntList(string pCategoryName)
	{
		List<int> theList = new List<int>();
        char[] delimeter = new char[] { ' ' };
        // Values need single spaces between them and none at the ends, or int.Parse throws on the
        // empty token.
        string[] text = _jsonInfo[pCategoryName].ToString().Split(delimeter);
        foreach (string s in text)
        {
            theList.Add(int.Parse(s));
        }
		return theList;
	}
	
	protected List<int> ParseStringToIntList(string jsonstring,string pCategoryName)
	{
		List<int> theList = new List<int>();
        char[] delimeter = new char[] { ' ' };
		
		string[] text = LitJson.JsonMapper.ToObject(jsonstring)[pCategoryName].ToString().Split(delimeter);
        foreach (string s in text)
        {
            theList.Add(int.Parse(s));
        }
		return theList;
	}
	
	/// <summary>
	/// Call once per finished game. Offsets count from InitialGame, not from the last popup:
	/// InitialGame 3 with increments 2 5 fires after games 3, 5 and 8, then stops. Increments must
	/// rise, because a target already passed never matches again.
	/// </summary>
	public bool ShouldShowPopupOnGameEnd()
	{
		gamesPlayedInSession++;
			if(_currentGameIndex == 0)
			{
				if(gamesPlayedInSession == InitialGame)
				{
					++_currentGameIndex;
					return true;
				}
				return false;
			}
			else if(_currentGameIndex <= GameIncrement.Count)
			{
				bool increment = (gamesPlayedInSession == (InitialGame + (GameIncrement[_currentGameIndex-1])));
				if(increment)	// We do this to prevent InitialGame+first_one to be the same as InitialGame+last_increment.
				{
					++_currentGameIndex;
				}
				return increment;
			}
			return false;
	}
	
	public bool ShouldShowPopupOnGameEnd(bool secondaryCondition)
	{
		// Games still count while secondaryCondition is false, so a target reached then is not
		// retried.
		gamesPlayedInSession++;
		if(secondaryCondition)
		{
			if(_currentGameIndex == 0)
			{
				if(gamesPlayedInSession == InitialGame)
				{
					++_currentGameIndex;
					return true;
				}
				return false;
			}
			else if(_currentGameIndex <= GameIncrement.Count)
			{
				bool increment = (gamesPlayedInSession == (InitialGame + (GameIncrement[_currentGameIndex-1])));
				if(increment)	// We do this to prevent InitialGame+first_one to be the same as InitialGame+last_increment.
				{
					++_currentGameIndex;
				}
				return increment;
			}
		}
		return false;
	}
}
