/*
 * Holds error, success and informative texts; informatives are indexed by language id, the other
 * two by the current error or success index.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

[Serializable]
public class InteractionMessages {
	
	public List<string> Errors;
	public List<string> Successes;
	public List<string> Informatives;	
}
