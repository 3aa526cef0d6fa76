/*
 * A title-screen start button that loads the Difficult scene on click and grows to 1.15 scale with
 * a tap sound when selected. CreateBanner builds a test banner whose position and size come from
 * four on-screen sliders.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class StartButton : MonoBehaviour, ISelectHandler, IPointerUpHandler
{
    /// <summary>
    /// Static, so every CreateBanner call, from any instance, destroys the previous banner before
    /// making a new one.
    /// </summary>
    static GoogleMobileAds.Api.BannerView bannerView;

    public void OnClick()
    {
        SceneManager.LoadScene("Difficult");
    }

    public void CreateBanner()
    {
        Text debug3 = GameObject.Find("DebugText3").GetComponent<Text>();

        // Slider values are truncated to ints. Width and height form a custom ad size, and x and y
        // set the banner position.
        int x = (int)GameObject.Find("SliderX").GetComponent<Slider>().value;
        int y = (int)GameObject.Find("SliderY").GetComponent<Slider>().value;
        int w = (int)GameObject.Find("SliderW").GetComponent<Slider>().value;
        int h = (int)GameObject.Find("SliderH").GetComponent<Slider>().value;
       
        GoogleMobileAds.Api.AdSize size = new GoogleMobileAds.Api.AdSize(w, h);

        if (bannerView != null)
            bannerView.Destroy();
        bannerView = new GoogleMobileAds.Api.BannerView("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX", size, x, y);
        GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().AddTestDevice("SIMULATOR").Build();
        bannerView.LoadAd(request);
    }


    public void OnSelect(BaseEventData eventData)
    {
        if (GlobalParams.isSound)
        {
            TitleSoundObject.ButtonTapSound();
        }

        this.transform.DOScale(new Vector3(1.15f, 1.15f), 0.025f);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        this.transform.DOScale(new Vector3(1f, 1f), 0.05f);
    }
}
