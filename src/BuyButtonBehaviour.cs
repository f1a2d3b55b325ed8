/*
 * Makes buy buttons exclude each other through shared events. Pressing one sets its toggle to
 * state 1 and publishes its product id. Every other subscribed button then resets to state 0, and
 * a completed purchase resets all of them.
 */
using UnityEngine;

public class BuyButtonBehaviour : MonoBehaviour
{
	public int _productId;
		
	public void OnEnable()
	{
		EventAggregator.GetEvent<BuyEvent>().Subscribe(OnBuyEvent);
		EventAggregator.GetEvent<BuyCompleteEvent>().Subscribe(OnBuyCompleteEvent);
	}
	
	public void OnDisable()
	{
		EventAggregator.GetEvent<BuyEvent>().Unsubscribe(OnBuyEvent);
		EventAggregator.GetEvent<BuyCompleteEvent>().Unsubscribe(OnBuyCompleteEvent);
	}
	
	/// <summary>
	/// The id check keeps the pressed button in state 1 if it receives its own event.
	/// </summary>
	private void OnBuyEvent(int productId)
	{
		if(productId != _productId)
			GetComponent<UIStateToggleBtn>().SetState(0);
	}
	
	private void OnBuyCompleteEvent(int productId)
	{
		GetComponent<UIStateToggleBtn>().SetState(0);
	}

	public void OnPressed()
	{
		GetComponent<UIStateToggleBtn>().SetState(1);
		EventAggregator.GetEvent<BuyEvent>().Publish(_productId);
	}
}

public class BuyEvent : EventBase<int>
{ } 

public class BuyCompleteEvent : EventBase<int>
{ } 

public class CloseBuyMenu : EventBase<int>
{ } 
