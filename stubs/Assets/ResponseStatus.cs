// Small replacement for the game services' response status: success values are positive and
// failures negative.
namespace GooglePlayGames.BasicApi
{
    public enum ResponseStatus
    {
        Success = 1,
        SuccessWithStale = 2,
        InternalError = -2,
        NotAuthorized = -3,
        Timeout = -5
    }
}
