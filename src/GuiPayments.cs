/*
 * Component whose Start and Update methods are empty; it draws nothing.
 */
using UnityEngine;

public class GuiPayments : MonoBehaviour
{
	void Start(){}
	
	void Update(){}
}
