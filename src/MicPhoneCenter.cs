/*
 * Captures microphone audio, sends it in compressed chunks to a voice endpoint, and plays chunks
 * received from other players. Start opens a looping one-second microphone buffer. After
 * StartRecordMic, each Update reads the samples that are new since the last read, turns them into
 * 16-bit bytes, compresses them with zlib and sends them with their sample offset until the
 * countdown runs out. ReceiveMic decodes incoming chunks into a playback clip at their offset and
 * starts playback once after a short delay, lowering other game sound while it plays. While not
 * recording, Update re-registers the player with the endpoint every 30 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Net;
using System;

public class MicPhoneCenter : MonoBehaviour
{
    /// <summary>
    /// Sample rate in Hz. With RTime it sizes the playback clip at Freq * RTime samples, which is
    /// 8000 * 7 = 56000 by default, while the recording buffer holds exactly Freq samples.
    /// </summary>
    public static int Freq = 8000;
    /// <summary>
    /// Playback clip length in seconds; StartPlayMic replaces it with the given total and rebuilds
    /// the clip.
    /// </summary>
    public static int RTime = 7;
    /// <summary>
    /// Gates RegisterMic and DegisterMic; Awake overwrites it from the version check and the MIC
    /// game config, which must be "1".
    /// </summary>
    public static bool isOpenMic = true;

    public static MicPhoneCenter instance
    {
        get; private set;
    }

    public IPEndPoint IP
    {
        get; private set;
    }
    /// <summary>
    /// Expects "host:port" with a literal IP address; IPAddress.Parse and int.Parse throw on
    /// anything else, and a missing colon leaves ss[1] out of range.
    /// </summary>
    public void SetIP(string ipport)
    {
        string[] ss = ipport.Split(':');
        IP = new IPEndPoint(IPAddress.Parse(ss[0]), int.Parse(ss[1]));
    }

    string[] Mics;
    AudioSource aud;
    /// <summary>
    /// Zeros used to clear the playback clip; it must match the clip length, so StartPlayMic
    /// reallocates both together.
    /// </summary>
    float[] Emptysamples = new float[Freq * RTime];
    /// <summary>
    /// Time of the last registration; starting at -10 means the first re-registration in Update
    /// fires once Time.time passes 20 seconds.
    /// </summary>
    float heartTime = -10; 
    public float OverTime;
    public ulong TalkingPlayerID = 0;
    public string TalkingPlayerName = string.Empty;


    void Awake()
    {
        instance = this;
        Mics = Microphone.devices;

        isOpenMic = VersionTool.Instance.CheckVersion("2.5.0") && Config.ConfigManager.Instance.GetGameConfig("MIC") != null && Config.ConfigManager.Instance.GetGameConfig("MIC").Config == "1";
    }

    void Start()
    {
        aud = gameObject.AddComponent<AudioSource>();
        // Mono, non-streamed clip of Freq * RTime samples that received chunks are written into by
        // sample offset.
        aud.clip = AudioClip.Create("Mic", Freq * RTime, 1, Freq, false, false);
        isRecord = false;
        if (Mics.Length > 0)
        {
            // Records into a one-second looping clip, so the microphone position wraps every Freq
            // samples; Update's index arithmetic relies on this wrap.
            RecordClip = Microphone.Start(Mics[0], true, 1, Freq);
        }
    }

    public void Init()
    {
        isdelay = false;
        OverTime = 0;
        TalkingPlayerID = 0;
        TalkingPlayerName = string.Empty;

        recordIndex = 0;
        offsetIndex = 0;
        isRecord = false;
        leftTime = 0;
        recordLength = 0;
    }

    public bool isRecord
    {
        get; private set;
    }
    public float leftTime
    {
        get; private set;
    }
    public bool isTalking
    {
        get
        {
            // True while a received chunk is playing or while OverTime still lies ahead.
            return Time.time < OverTime || aud.isPlaying;
        }
    }


    public void StartRecordMic(uint time)
    {
        if (!isRecord && Mics.Length > 0)
        {
            aud.Stop();
            // Silences other game sound during recording; EndRecordMic restores full volume.
            SoundManager.instance.setAllVol(0f);

            isRecord = true;
            leftTime = time;
            if (!Microphone.IsRecording(Mics[0]))
            {
                RecordClip = Microphone.Start(Mics[0], true, 1, Freq);

            }
            // Both indices start at the current microphone position, so the first chunk sent
            // carries offset 0 and each later one its sample count since recording began.
            recordIndex = offsetIndex = Microphone.GetPosition(Mics[0]);
            complength = 0;
            decomplength = 0;

            TalkingPlayerName = LocalDataManager.PlayerName;
        }
    }


    public void EndRecordMic()
    {
        SoundManager.instance.setAllVol(1f);
        isRecord = false;
    }

    public void StartPlayMic(uint totaltime, uint lefttime)
    {
        if (MicPhoneCenter.RTime != (int)totaltime)
        {
            MicPhoneCenter.RTime = (int)totaltime;
            aud.clip = AudioClip.Create("Mic", Freq * RTime, 1, Freq, false, false);
            Emptysamples = new float[Freq * RTime];
        }
        else
        {
            aud.clip.SetData(Emptysamples, 0);
        }

    }


    int recordIndex;
    int offsetIndex;
    public AudioClip RecordClip;
    int recordLength;
    public float RecordVolume;

    float complength;
    float decomplength;

    public void Update()
    {
        if (isRecord)
        {
            // The countdown is checked before it is reduced, so recording runs one frame past the
            // time given.
            if (leftTime < 0)
            {
                EndRecordMic();
                return;
            }
            leftTime -= Time.deltaTime;

            //计算录制音频数据
            recordLength = ((Microphone.GetPosition(Mics[0]) - recordIndex % Freq) + Freq) % Freq;
            // recordLength is the number of new samples in the looping buffer. For example,
            // position 100 with the last read at 7900 gives (100 - 7900 + 8000) % 8000 = 200. Zero
            // means nothing new, and anything more than one second behind is lost to the wrap.
            if (recordLength > 0)
            {

                float[] samples = new float[recordLength];
                RecordClip.GetData(samples, recordIndex % Freq);

                // Level for display: the peak of the first 15 samples, scaled by 1.5.
                RecordVolume = GetVolume(samples) * 1.5f;
                SendMic(recordIndex - offsetIndex, recordIndex - offsetIndex, Sample2Byte(samples));

                recordIndex += samples.Length;
            }
        }
        else
        {
            // Re-registers at most every 30 seconds while not recording, and only if there are
            // local players and talk is on.
            if (PlayerManager.instance.SelfPlayers != null && PlayerManager.instance.SelfPlayers.Count > 0 && Time.time - heartTime > 30 && LocalDataManager.IsTalkON)
            {
                heartTime = Time.time;
                RegisterMic();
            }
        }
    }

    /// <summary>
    /// Returns the largest absolute value among at most the first 15 samples, or 0 for an empty
    /// array; for example, {0.1, -0.4, 0.2} gives 0.4.
    /// </summary>
    public float GetVolume(float[] samples)
    {
        float  R = 0;
        int len = 0;
        while (len < 15 && len < samples.Length)
            {
            if (R< Mathf.Abs(samples[len]))
                R = Mathf.Abs(samples[len]);
                len++;
            }
        return R;
    }

    float rescaleFactor = 32767; //to convert float to Int16
    /// <summary>
    /// Scales each float by 32767 and truncates it to 16 bits, so 0.5 becomes 16383. Each sample is
    /// stored as two bytes in BitConverter's machine byte order, and the whole buffer is then
    /// zlib-compressed.
    /// </summary>
    public byte[] Sample2Byte(float[] samples)
    {
        byte[] outData = new byte[samples.Length * 2];
        Int16 temp;

        for (int i = 0; i < samples.Length; i++)
        {
            temp = (Int16)(samples[i] * rescaleFactor);
            Byte[] temData = BitConverter.GetBytes(temp);

            outData[i * 2] = temData[0];
            outData[i * 2 + 1] = temData[1];
        }

        // Reached only for an empty sample array; the fixed two bytes are then returned without
        // compression.
        if (outData == null || outData.Length <= 0)
        {
            Debug.Log("GetClipData outData is null");
            return new byte[] { 0, 255 };
        }
        outData = CompressData(outData);
        return outData;
    }

    /// <summary>
    /// Reverses Sample2Byte by decompressing and then turning each byte pair into a float of about
    /// -1 to 1; null input gives a single silent sample.
    /// </summary>
    public float[] Byte2Sample(byte[] inData)
    {
        if (inData == null)
        {
            return new float[1] { 0 };
        }
        // Caps the decompressed byte count at the playback clip's sample count, or at Freq * RTime
        // before the clip exists.
        int maxLength = (aud != null && aud.clip != null) ? aud.clip.samples : Freq * RTime;
        inData = DecompressData(inData, maxLength);

        // One float per decoded 16-bit sample, so the chunk fills only its own samples of the clip.
        float[] outData = new float[inData.Length / 2];

        int i = 0;
        // An odd final byte is ignored, since outData has inData.Length / 2 entries.
        int j = outData.Length;
        while (i < j)
        {
            byte[] temData = { inData[i * 2], inData[i * 2 + 1]};
            outData[i] = BitConverter.ToInt16(temData, 0) / rescaleFactor;

            i++;
        }
        return outData;
    }

    /// <summary>
    /// Compresses at zlib's default level; finish flushes the stream so that ms holds the complete
    /// compressed data before ToArray.
    /// </summary>
    static byte[] CompressData(byte[] datas)
    {
        System.IO.MemoryStream ms = new System.IO.MemoryStream();
        zlib.ZOutputStream outZStream = new zlib.ZOutputStream(ms, zlib.zlibConst.Z_DEFAULT_COMPRESSION);
        outZStream.Write(datas, 0, datas.Length);
        outZStream.finish();
        outZStream.Close();
        return ms.ToArray();
    }

    /// <summary> 解压缩数据  
    /// <returns>解压后的字节数组</returns>  
    /// </summary>  
    static byte[] DecompressData(byte[] datas)
    {
        return DecompressData(datas, int.MaxValue);
    }

    /// <summary>
    /// Reads 4096-byte blocks until the stream ends or maxLength bytes are collected, keeping only
    /// the bytes actually read and never more than the remaining room; for example, maxLength 5000
    /// with 6000 bytes available yields 4096 and then 904.
    /// </summary>
    static byte[] DecompressData(byte[] datas, int maxLength)
    {
        System.IO.MemoryStream ms = new System.IO.MemoryStream(datas);
        zlib.ZInputStream inZStream = new zlib.ZInputStream(ms);
        System.Collections.Generic.List<byte> Bytes = new System.Collections.Generic.List<byte>();
        byte[] buffer = new byte[4096];
        int position = 0;
        var tempBytes = new System.Collections.Generic.List<byte>();
        while (Bytes.Count < maxLength && (position = inZStream.read(buffer, 0, 4096)) > 0)
        {
            tempBytes.AddRange(buffer);
            Bytes.AddRange(tempBytes.GetRange(0, Math.Min(position, maxLength - Bytes.Count)));
            tempBytes.Clear();
        }
        return Bytes.ToArray();
    }


    /// <summary>
    /// Sends protocol 1 with the player ID and room ID, adding the team ID only when it is above
    /// zero, so the message comes in two lengths.
    /// </summary>
    public void RegisterMic()
    {
        Debuger.Log("注册1");
        if (!isOpenMic)
        {
            return;
        }
        P2PWriteStream stream = new P2PWriteStream();
        stream.WriteProtocal(1);
        stream.WriteULong(LocalDataManager.ID);//id
        stream.WriteUInt(PlayerManager.instance.RoomID);//room
        if (PlayerManager.instance.TeamID > 0)
        {
            stream.WriteUInt(PlayerManager.instance.TeamID);//team
        }
        Singleton<P2PMessageManager>.Instance.SendMessage(stream, IP);
        Debuger.Log("注册2");
    }

    /// <summary>
    /// Sends protocol 3 with the player ID and room ID, then stops any recording.
    /// </summary>
    public void DegisterMic()
    {
        if (!isOpenMic)
        {
            return;
        }
        Debuger.Log("反注册");
        P2PWriteStream stream = new P2PWriteStream();
        stream.WriteProtocal(3);
        stream.WriteULong(LocalDataManager.ID);
        stream.WriteUInt(PlayerManager.instance.RoomID);
        Singleton<P2PMessageManager>.Instance.SendMessage(stream, IP);
        EndRecordMic();
    }

    public void OnRegisterMic(P2PReadStream stream)
    {
        ulong playerID = stream.ReadULong();
        if (playerID == LocalDataManager.ID)
        {
            Debuger.Log("注册成功");
        }
    }

    /// <summary>
    /// Builds a protocol 2 message carrying the player ID, the sample index and offset, and the
    /// compressed bytes.
    /// </summary>
    public void SendMic(int index, int offset, byte[] datas)
    {
        P2PMicInfo info = new P2PMicInfo(LocalDataManager.ID, index, offset, datas);
        P2PWriteStream stream = new P2PWriteStream();
        stream.WriteProtocal(2);
        stream.WriteData(info);

        Singleton<P2PMessageManager>.Instance.SendMessage(stream, IP);
    }

    /// <summary>
    /// Drops the player's own chunks and any offset outside the playback clip, so audio beyond Freq
    /// * RTime samples into a recording is never written.
    /// </summary>
    public void ReceiveMic(P2PMicInfo info)
    {
        if (info.PlayerID == LocalDataManager.ID)
        {
            return;
        }
        if (info.Offset < 0 || info.Offset >= aud.clip.samples)
        {
            return;
        }
        // isdelay stops chunks that arrive during the 0.3 second wait from starting another
        // coroutine.
        if (!aud.isPlaying && !isdelay)
        {
            Debuger.Log("收到语音");
            StartCoroutine(delayPlay(info.Offset));
        }

        // Chunks are written even before playback starts, so those that arrive during the wait are
        // already in the clip.
        aud.clip.SetData(Byte2Sample(info.Datas), info.Offset);
    }

    bool isdelay = false;
    /// <summary>
    /// Starts playback 0.3 seconds after the first chunk, seeks to that chunk's offset and lowers
    /// other sound to 0.3. It then checks at each frame end and, once playback stops, restores full
    /// volume and clears TalkingPlayerID.
    /// </summary>
    IEnumerator delayPlay(int offset)
    {
        isdelay = true;

        yield return new WaitForSeconds(0.3f);
        aud.Play();
        aud.timeSamples = offset;
        isdelay = false;
        SoundManager.instance.setAllVol(0.3f);
        while(true)
        {
            yield return new WaitForEndOfFrame();
            if (!aud.isPlaying)
            {
                SoundManager.instance.setAllVol(1f);
                TalkingPlayerID = 0;
                break;
            }
        }
    }
}
