/// <summary>
/// Shared string constants: two web addresses and the tag name of the UI camera.
/// </summary>
public class Constants
{
    public const string DortevanSubscribeFormUrl = "http://forms.example/subscribe?u=B&webforms_id=5";
    public const string DortevanNewsUrl = "https://news.example/resources/news/mobile-game-article/";

    public const string UiCameraTag = "UiCamera";
    
}
