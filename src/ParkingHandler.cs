/*
 * Fills a UI image while an object tagged comparingTag stays in this trigger, and invokes
 * ParkingCompleteEvent once the fill reaches 1.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ParkingHandler : MonoBehaviour {

	public Image parkingImage;

    public string comparingTag = "Player";

    public float fillingSpeed = 0.004f;

	public bool imageBackToStartWhenExit = false;

	public UnityEvent ParkingCompleteEvent;

	private bool isTrigger = false;

	private bool isFillingComplete = false;

	// Use this for initialization
	void Start () {
		if(parkingImage){
			if(parkingImage.sprite){
				parkingImage.type = Image.Type.Filled;
				parkingImage.fillAmount = 0;
			}else{
				Debug.LogError("No image found in image component");
			}
		}else{
			Debug.LogError("No Image passed in script");
		}
	}

	// Update is called once per frame
	void Update () {
	}

	public void OnTriggerEnter(Collider other)
	{
		if(!isFillingComplete){

			if (other.CompareTag (comparingTag)) {
				// isTrigger is never cleared, so only the first entry resets the fill. Later
				// entries resume where the fill stopped unless imageBackToStartWhenExit zeroed it
				// on exit.
				if(!isTrigger){
					isTrigger = true;
					parkingImage.fillAmount = 0;
				}
				Debug.Log("trigger enter"+other.name);
				parkingImage.gameObject.SetActive (true);

			}
		}
	}

    public void OnTriggerStay(Collider other)
    {
		if (other.CompareTag (comparingTag)){
			// The fill grows by fillingSpeed per physics callback, so at 0.004 it takes 250 calls
			// to reach 1. The flag below limits the event to a single invoke.
			parkingImage.fillAmount += fillingSpeed;
			if(!isFillingComplete){
				if(parkingImage.fillAmount>= 1){
					isFillingComplete = true;
					parkingImage.gameObject.SetActive (false);
					ParkingCompleteEvent.Invoke();
				}
			}
		}
    }

    public void OnTriggerExit(Collider other)
    {
		if (other.CompareTag (comparingTag)) {
			parkingImage.gameObject.SetActive (false);
			if(imageBackToStartWhenExit){
				parkingImage.fillAmount = 0;
			}
		}
    }
}
