/*
 * Inspector fields for a public key and a sku list; it has no methods.
 */
using UnityEngine;

public class PaymentsIPhone : MonoBehaviour {
	public string publicKey = string.Empty;
	public string[] skus;
}
