namespace GooglePlayGames.BasicApi
{

    public class CommonTypesUtil
    {
        /// <summary>
        /// Status of an operation that can succeed, timeout, or be
        /// interrupted.
        /// 
        /// Note: In general when you see a TryGet*() method returns a
        /// ResponseStatus, it can return the values:
        /// Success, SuccessWithStale, or Timeout.
        /// 
        /// When you see a leaderboard method that returns a ResponseStatus, it
        /// can return the values:
        /// Success or Timeout.
        ///
        /// When a method is asking the user to select one of their data sets
        /// (like a save game or achievement), it can return the values:
        /// Success or UserInterfaceError.
        /// </summary>
        public static bool StatusIsSuccess(ResponseStatus status)
        {
            // Relies on success values being positive and failure values zero or negative in
            // ResponseStatus, so both Success and SuccessWithStale count as success.
            return ((int)status) > 0;
        }

    }
}
