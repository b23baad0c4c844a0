/*
 * Parses server replies of the form "header|json" into game data objects, using the second
 * '|'-separated segment as the JSON body. Each parser catches and logs its own exceptions and
 * returns whatever it built so far: a partial list, an empty list or a partly filled object.
 * getSeasonInfo returns null on failure instead. getSeasonInfo builds a rank-to-award table and
 * passes it, together with the parsed rank nodes, to UpdateCurRankLst and GetMyRank, which then do
 * not read their string argument.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class JsonUtil
{

    public static List<MailBean> GetMailBean(string _mailJson)
    {
        List<MailBean> rList = new List<MailBean>();

        // Any bad field ends parsing with a logged error; mails parsed before it are still returned.
        try {
            // A reply without '|' throws at _arr[1], and the catch returns the empty list.
            string[] _arr = _mailJson.Split('|');
            JsonData _json = JsonMapper.ToObject(_arr[1]);
            JsonData _mails = _json["mail"];
            for (int i = 0; i < _mails.Count; i++)
            {
                JsonData mail = _mails[i];
                MailBean bean = new MailBean();
                bean.EmailID =int.Parse( mail["ID"].ToString());
                bean.SendID = mail["SEND_ID"].ToString();
                bean.ReceiveID = mail["RECEIVE_ID"].ToString();
                bean.Title = mail["TITLE"].ToString();
                bean.Content = mail["CONTENT"].ToString();
                // DateTime.Parse uses the current culture, so the send time must be in a format
                // that culture accepts.
                bean.SendTime = DateTime.Parse(mail["SEND_TIME"].ToString());
                string tempItems = mail["ATTACHMENT"].ToString();
                if (!string.IsNullOrEmpty(tempItems))
                {
                    // Each attachment segment is "type:extra:amount". For example, "1:5:10;2:0:3"
                    // yields two items, the first with Type 1, ExtraData 5 and Amount 10.
                    string[] multipleItems = tempItems.GetStringArrayFromString(';');
                    SlotData[] rewards = new SlotData[multipleItems.Length];
                    for (int item_index = 0; item_index < multipleItems.Length; item_index++)
                    {
                        SlotData item = new SlotData();                        
                        int[] itemInfo = multipleItems[item_index].GetIntArrayFromString(':');
                        item.Type = itemInfo[0];
                        item.ExtraData = itemInfo[1];
                        item.Amount = itemInfo[2];
                        rewards[item_index]=item;
                    }
                    bean.MultipleItem = rewards;
                }
                else
                {
                    // An empty attachment leaves MultipleItem null rather than an empty array, and
                    // MailInfoUIControler checks for null.
                    bean.MultipleItem = null;
                }
                rList.Add(bean);
            }
        } catch (Exception ex) {
            Debug.LogError(ex.Message);
        }

        return rList;
    }


    public static List<ActiveCenterBean> GetActiveCenterData(string _pkJson)
    {
        List<ActiveCenterBean> rList = new List<ActiveCenterBean>();
        try
        {
            string[] _arr = _pkJson.Split('|');
            JsonData _json = JsonMapper.ToObject(_arr[1]);
            JsonData _items = _json["activity_list"];

            for (int i = 0; i < _items.Count; i++)
            {
                JsonData item = _items[i];

                ActiveCenterBean bean = new ActiveCenterBean();

                bean.Id = int.Parse(item["id"].ToString());
                bean.Url = item["url"].ToString();
                bean.SpriteName = item["pic"].ToString();
                // pic_url is optional and becomes null when absent. The other keys are required,
                // and a missing one ends parsing.
                if(item.ContainsKey("pic_url"))
                    bean.SpriteUrl = item["pic_url"].ToString();
                else 
                    bean.SpriteUrl = null;
                bean.StartTime = DateTime.Parse(item["st"].ToString());
                bean.EndTime = DateTime.Parse(item["et"].ToString());

                rList.Add(bean);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
        }
        return rList;
    }

    public static List<SlotData> GetSlotData(string _pkJson)
    {
        List<SlotData> slots = new List<SlotData>();
        try
        {
            string[] _arr = _pkJson.Split('|');
            JsonData _json = JsonMapper.ToObject(_arr[1]);
            // Only groups whose tt matches the name of TICKET_TYPE.Cu are read. Several matching
            // groups are appended into one list, and the wheel window accepts that list only if it
            // holds exactly 12 slots.
            JsonData _pk_awards = _json["pk_award"];
            for (int i = 0; i < _pk_awards.Count; i++)
            {
                JsonData pk_award = _pk_awards[i];
                if (pk_award["tt"].ToString().Equals(TICKET_TYPE.Cu.ToString()))
                {
                    JsonData _award = pk_award["as"];

                    for (int i_award = 0; i_award < _award.Count; i_award++)
                    {
                        JsonData award = _award[i_award];
                        int[] itemInfo = award["content"].ToString().GetIntArrayFromString(':');
                        SlotData item = new SlotData();
                        item.Id = int.Parse(award["id"].ToString());
                        item.Type = itemInfo[0];
                        item.ExtraData = itemInfo[1];
                        item.Amount = itemInfo[2];
                        item.Name = award["name"].ToString();
                        item.LeftNum = int.Parse(award["num"].ToString());
                        // Every slot gets a Probability of 1, and the server's num goes to
                        // LeftNum.
                        item.Probability = 1f;
                        slots.Add(item);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
        }

        return slots;
    }

    public static List<RankBean> UpdateCurRankLst(string _rankJson, JsonData rank_list = null, Dictionary<int, RankAwardItem> rankAwardItems = null)
    {
        List<RankBean> lsRankResult = new List<RankBean>();
        try
        {

            // When an already parsed rank_list is passed in, _rankJson is not read.
            if (null == rank_list)
            {
                string[] _arr = _rankJson.Split('|');
                JsonData _json = JsonMapper.ToObject(_arr[1]);
                rank_list = _json["rank_list"];
            }
            for (int i = 0; i < rank_list.Count; i++)
            {
                JsonData _obj = rank_list[i];
                RankBean _item = new RankBean();
                _item._id = int.Parse(_obj["rank"].ToString());
                _item.UID = _obj["u_id"].ToString();
                _item._name = _obj["name"].ToString();
                _item._score = int.Parse(_obj["score"].ToString());
                RankAwardItem award;
                // Awards are matched on the rank number. If award_info holds rank 3, the entry
                // ranked 3 gets that award content, and ranks without an entry keep the default.
                if (null != rankAwardItems && rankAwardItems.TryGetValue(_item._id, out award))
                {
                    _item._awardContent = award.AwardContent;
                }
                lsRankResult.Add(_item);

            }

        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
        }
        return lsRankResult;
    }

    public static RankBean GetMyRank(string _rankJson, JsonData oneItemInfo = null, Dictionary<int, RankAwardItem> rankAwardItems = null)
    {
        // Returned even on failure, holding any fields that were parsed before the error.
        RankBean rankResult = new RankBean();
        try
        {
            if (null == oneItemInfo)
            {
                string[] _arr = _rankJson.Split('|');
                JsonData _json = JsonMapper.ToObject(_arr[1]);
                oneItemInfo = _json["u_rank"];
            }
            rankResult._id = int.Parse(oneItemInfo["rank"].ToString());
            rankResult.UID = oneItemInfo["u_id"].ToString();
            rankResult._name = oneItemInfo["name"].ToString();
            rankResult._score = int.Parse(oneItemInfo["score"].ToString());
            RankAwardItem award;
            if (null != rankAwardItems && rankAwardItems.TryGetValue(rankResult._id, out award))
            {
                rankResult._awardContent = award.AwardContent;
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
        }

        return rankResult;
    }

    public static List<SlotData> getAwardMap(string _jsonData)
    {
        List<SlotData> rList = new List<SlotData>();
        try
        {
            string[] _arr = _jsonData.Split('|');
            string _data = _arr[1];
            string[] items = _data.Split(';');
            for (int i = 0; i < items.Length; i++)
            {
                // Empty segments, such as the one after a trailing ';', are skipped.
                if (items[i].Equals(string.Empty))
                {
                    continue;
                }
                int[] itemInfo = items[i].GetIntArrayFromString(':');
                // A segment that does not give exactly three ints is dropped, and parsing goes on
                // with the next segment.
                if (itemInfo != null && itemInfo.Length == 3)
                {
                    SlotData item = new SlotData();
                    item.Type = itemInfo[0];
                    item.ExtraData = itemInfo[1];
                    item.Amount = itemInfo[2];
                    rList.Add(item);
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
        }
        return rList;
    }

    public static RankSeasonInfo getLastSeasonInfo(string _jsonData, JsonData _json = null)
    {
        // Reads the previous season from pre_rank. An error in the split or lookup here reaches
        // the caller, while an error inside getSeasonInfo gives null.
        return getSeasonInfo(string.Empty, JsonMapper.ToObject(_jsonData.Split('|')[1])["pre_rank"]);
    }

    public static RankSeasonInfo getSeasonInfo(string _jsonData, JsonData _json = null)
    {
        RankSeasonInfo result = new RankSeasonInfo();
        try
        {

            if (null == _json)
            {
                string[] _arr = _jsonData.Split('|');
                // Without a supplied node, the current season is read from cur_rank.
                _json = JsonMapper.ToObject(_arr[1])["cur_rank"];

            }
            result.SeasonID = int.Parse(_json["rank_info"]["season_id"].ToString());
            result.StartTime = DateTime.Parse(_json["rank_info"]["start_time"].ToString());
            result.EndTime = DateTime.Parse(_json["rank_info"]["end_time"].ToString());
            // Built before the lists so that both the rank list and the player's own entry take
            // their awards from it.
            Dictionary<int, RankAwardItem> rankAwardItems = new Dictionary<int, RankAwardItem>();
            for (int i = 0; i < _json["award_info"].Count; i++)
            {
                JsonData rank_award = _json["award_info"][i];
                RankAwardItem rankItem = new RankAwardItem();
                rankItem.Rank = int.Parse(rank_award["rank"].ToString());
                rankItem.AwardContent = rank_award["award"].ToString();
                // Dictionary.Add throws on a repeated rank; the catch then makes the whole result
                // null.
                rankAwardItems.Add(rankItem.Rank, rankItem);
            }
            result.RankAwardItems = rankAwardItems;
            // These two calls catch their own errors, so a bad rank_list gives a short list rather
            // than a null season.
            result.Ranklist = JsonUtil.UpdateCurRankLst(string.Empty, _json["rank_list"], rankAwardItems);
            result.myRank = JsonUtil.GetMyRank(string.Empty, _json["u_rank"], rankAwardItems);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
            // Callers must check for null here, unlike with the list parsers.
            result = null;
        }
        return result;
    }

    public static int GetErrorCode(string _param)
    {
        // 0 means no code was found, either because the key was absent or because the reply could
        // not be parsed.
        int code = 0;
        try
        {
            var _arr = _param.Split('|');
            var _body = _arr[1];
            JsonData _json = JsonMapper.ToObject(_body);
            if (_json.ContainsKey("errcode"))
            {
                code = int.Parse(_json["errcode"].ToString());
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
        }
        return code;
    }
}
