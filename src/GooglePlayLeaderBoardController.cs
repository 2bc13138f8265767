/*
 * Reports one achievement counter to the matching Google Play leaderboard through Unity's Social
 * API; other achievement types are ignored.
 */
using UnityEngine;

public class GooglePlayLeaderBoardController : SingletonComponent<GooglePlayLeaderBoardController>
{
    public void SaveLeaderBoardScore(ArchievementData.Type type)
    {
        switch (type)
        {
            case ArchievementData.Type.arrival_episode:
                int arrivalEpisode = SingletonComponent<ArchievementDataController>.Instance.arrival_episode;
                // The score is the current counter value from the achievement controller, and the
                // result callback ignores success or failure.
                Social.ReportScore(arrivalEpisode, "LEADERBOARD_ID_ARRIVAL_EPISODE", (bool success) =>
                {
                });
                break;
            case ArchievementData.Type.clear_area_count:
                int clearAreaCount = SingletonComponent<ArchievementDataController>.Instance.clear_area_count;
                Social.ReportScore(clearAreaCount, "LEADERBOARD_ID_CLEAR_AREA_COUNT", (bool success) =>
                {
                });
                break;
            default:
                break;
        }
    }
}
