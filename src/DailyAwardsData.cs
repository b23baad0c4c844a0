/// <summary>
/// 每日签到奖励（DailyAwards.csv）。Id = VIP档位*100 + 第几天(1~30)，档位0为普通签到。
/// </summary>
public class DailyAwardsData : SlotData
{
}
