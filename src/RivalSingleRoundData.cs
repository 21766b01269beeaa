/*
 * Holds one rival round between two guilds: a round record and, for each guild key, that guild's
 * personal records keyed by int. The full constructor starts a round with zero points and an empty
 * record map for each guild. GetProtectedDataByGuildKey builds a view for one guild that hides the
 * other guild's hero details unless the round is final. Settle collects each guild's heroes into a
 * RivalRoundResult and stores it on the round record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Game.Entity;
using Dorvimex.Game.XOperation;
using Dorvimex.Core.Utilities;
using ProtoBuf;

[ProtoContract]
public class RivalSingleRoundData
{

    [ProtoMember(10)]
    public XOperation_Rival_Record roundRecord;
    //guildKey 기준으로 은폐를 위해 사용
    [ProtoMember(20)]
    public Dictionary<int, Dictionary<int, XOperation_Rival_PersonalRecord>> personRecordByGuildKey = new Dictionary<int, Dictionary<int, XOperation_Rival_PersonalRecord>>();

    /// <summary>
    /// Used by protobuf-net and by GetProtectedDataByGuildKey, and the field initializer keeps
    /// personRecordByGuildKey non-null on this path.
    /// </summary>
    public RivalSingleRoundData()
    { }

    public RivalSingleRoundData(int serverId, int rivalRoundKey, int guild1Key, int guild2Key, bool isFakeOppenent = false)
    {
        roundRecord = new XOperation_Rival_Record();
        
        roundRecord.serverId = serverId;
        roundRecord.guild1Key = guild1Key;
        roundRecord.guild2Key = guild2Key;
        roundRecord.rivalRoundKey = rivalRoundKey;
        roundRecord.roundStartTime = DateTime.Now;
        roundRecord.roundEndTime = DateTime.MinValue;
        roundRecord.guild1Point = 0f;
        roundRecord.guild2Point = 0f;
        roundRecord.isFakeOppenent = isFakeOppenent;

        personRecordByGuildKey = new Dictionary<int, Dictionary<int, XOperation_Rival_PersonalRecord>>();
        // Add throws ArgumentException if guild1Key equals guild2Key, so the two guilds must
        // differ.
        personRecordByGuildKey.Add(guild1Key, new Dictionary<int, XOperation_Rival_PersonalRecord>());
        personRecordByGuildKey.Add(guild2Key, new Dictionary<int, XOperation_Rival_PersonalRecord>());
    }

    // 데이터를 appState에 추가하기 전, 특정 길드에게 자신의 영웅 데이터만 할당되도록함.
    public RivalSingleRoundData GetProtectedDataByGuildKey(int guildKey)
    {
        // 해당 라운드가 파이널 라운드이면 수정하지 않은 데이터 그대로 보내줌.
        XOperation_RivalRound round = XOperation_RivalRoundManager.Instance.GetDataByID(roundRecord.rivalRoundKey);
        if(round.isFinal == true)
        {
            // In a final round the same instance is returned, with all hero data visible.
            return this;
        }

        RivalSingleRoundData returnData = new RivalSingleRoundData();

        // ID는 보내줌
        returnData.roundRecord = roundRecord;
        returnData.personRecordByGuildKey = new Dictionary<int, Dictionary<int, XOperation_Rival_PersonalRecord>>();

        // 본인 길드 데이터는 보유 정보만으로 구성
        returnData.personRecordByGuildKey.Add(guildKey, personRecordByGuildKey[guildKey]);

        // 적 길드 데이터는 영웅들의 ID만
        Dictionary<int, XOperation_Rival_PersonalRecord> personRecordByID = new Dictionary<int, XOperation_Rival_PersonalRecord>();
        // Any guildKey other than guild1Key is treated as guild 2. With guild1Key 7 and guild2Key
        // 9, guildKey 9 gives enemy 7 and guildKey 7 gives enemy 9.
        int enemyGuildKey = guildKey== roundRecord.guild1Key ? roundRecord.guild2Key.Value : roundRecord.guild1Key.Value;

        foreach (var item in personRecordByGuildKey[enemyGuildKey])
        {
            XOperation_Rival_PersonalRecord data = new XOperation_Rival_PersonalRecord();

            data.guildKey = item.Value.guildKey;
            data.rivalRoundKey = item.Value.rivalRoundKey;
            data.playerKey = item.Value.playerKey;
            
            // Only heroId is copied into a fresh HeroDBEntity, so every other hero field keeps its
            // default. Each enemy record needs non-null heroData here.
            HeroDBEntity heroData = new HeroDBEntity();
            heroData.heroId = item.Value.heroData.heroId;
            data.heroData = heroData;

            personRecordByID.Add(item.Key, data);
        }

        returnData.personRecordByGuildKey.Add(enemyGuildKey, personRecordByID);

        return returnData;
    }

    public RivalRoundResult Settle()
    {
        List<HeroDBEntity> guild1HeroList = new List<HeroDBEntity>();
        foreach (XOperation_Rival_PersonalRecord record in personRecordByGuildKey[roundRecord.guild1Key.Value].Values)
        {
            // Records without heroData are skipped, so a guild whose records all lack heroes gives
            // an empty list.
            if(record.heroData!=null)
                guild1HeroList.Add(record.heroData);
        }

        List<HeroDBEntity> guild2HeroList = new List<HeroDBEntity>();
        foreach (XOperation_Rival_PersonalRecord record in personRecordByGuildKey[roundRecord.guild2Key.Value].Values)
        {
            if (record.heroData != null)
                guild2HeroList.Add(record.heroData);
        }
        
        XOperation_RivalRound round = roundRecord.rivalRound;
        // Falls back to the round manager lookup by rivalRoundKey when the record has no round
        // attached.
        if (round == null)
        {
            round = XOperation_RivalRoundManager.Instance.GetDataByID(roundRecord.rivalRoundKey);
        }

        RivalRoundResult result = new RivalRoundResult(round, guild1HeroList, guild2HeroList);

        // The result is stored on roundRecord before it is returned, so Settle changes this
        // object's state.
        roundRecord.SetResult(result);

        return result;
    }

    
}
