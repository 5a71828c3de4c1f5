// Stand-in for Google Play Games (GooglePlayGames): the sign-in service is not rebuilt; activating it leaves Unity's Social stand-in to answer.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static void Activate()
        {
        }
    }
}
