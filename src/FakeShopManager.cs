/*
 * A shop whose Refresh does nothing, replacing the base refresh.
 */
using UnityEngine;

public class FakeShopManager : ShopManager {

	public override void Refresh(){
		
	}

}
