/*
 * Holds a Facebook user's id, display name and a level number; each constructor sets the values it
 * is given and leaves the rest null or zero.
 */
using UnityEngine;

public class FacebookUser {
	
	public string userId;
	public string name;
	public int levelId;

	public FacebookUser(string _userId, string _name) {
		userId = _userId;
		name = _name;
	}
	
	public FacebookUser(string _userId) {
		userId = _userId;
	}
	
	public FacebookUser(string _userId, int _level) {
		userId = _userId;
		levelId = _level;
	}
	
	public FacebookUser(string _userId, string _name, int _level) {
		name = _name;
		userId = _userId;
		levelId = _level;
	}

}
