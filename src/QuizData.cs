/*
 * Stores a quiz's name, score counters and two string-keyed answer tables, with no logic.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuizData{

	public string Name;
	public int PossibleScore;
	public int CurrentScore;
	public int CorrectAnswerTotal;


	/// <summary>
	/// Each instance gets its own empty tables.
	/// </summary>
	public Dictionary<string, string> CorrectAnswers = new Dictionary<string, string>();
	public Dictionary<string, bool> PlayerAnswers = new Dictionary<string, bool>();

}
