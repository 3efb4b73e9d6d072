/*
 * Popup subclass that adds nothing and keeps all Popup defaults.
 */
using UnityEngine;

public class PopupTest : Popup // Test Popup
{
    
}
