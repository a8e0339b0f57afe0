/*
 * Fills the assigned combo box with eleven string entries at startup, passed to AddItems as a
 * plain object array.
 */
using UnityEngine;

public class TestStyledComboBox : MonoBehaviour {

    public StyledComboBox comboBox;

	// Use this for initialization
	void Start () {
	    comboBox.AddItems(new object[]
	    {
	        "Test1",
            "Test2",
            "Test3",
            "Unity",
            "Needs",
            "A",
            "Better",
            "Encapsulation",
            "System",
            "Than",
            "Prefabs"
	    });
	}
}
