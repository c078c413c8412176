/*
 * Runs a TCP chat connection shared through one static instance, in a fixed order of calls. Init
 * builds a fresh socket, StartConnect runs as a coroutine to connect to the chat host and port
 * from GameState.serverData and take the stream, and ReceiveMsg is then polled. Each frame carries
 * a 4-byte message id, a 4-byte body length and a protobuf body, on both the sending and receiving
 * side. Received chat messages are kept in a union list and a world list of at most 50 entries
 * each, and the Action fields are invoked so views can refresh.
 */
using System.Net.Sockets;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using System.IO;
using System.Text;

public class NetClient
{

  public static NetClient instance = new NetClient();

  private TcpClient client;
  private NetworkStream ns;

  /// <summary>
  /// World chat history, newest last; OnRecMsg fills it from id 3001 and CloseClient empties it.
  /// </summary>
  public List<ResponseSendMessage> worldList;

  /// <summary>
  /// Union chat history, filled from id 2001; both CloseClient and UnionReConnect empty it.
  /// </summary>
  public List<ResponseSendMessage> unionList;

  /// <summary>
  /// True while the next bytes expected are the 8-byte header, false once netID and len are held
  /// and only the body is pending, so a frame can arrive over several ReceiveMsg calls.
  /// </summary>
  private bool isHead;
  private int len;
  private int netID;
  public DateTime lastTalk;

  /// <summary>
  /// After each decoded chat message, act is invoked if set, and mainNewAct is invoked only when
  /// act is null.
  /// </summary>
  public Action act;
  public Action mainNewAct;
  public Action worldNewAct;
  public Action unionNewAct;

  private CommandChannel channel;

  /// <summary>
  /// Size of one header field; the header is two fields, so 8 bytes.
  /// </summary>
  private const int LenHear = 4;

  public void SetChannel(CommandChannel _channel)
  {
    channel = _channel;
  }

  public void Init()
  {
    if (worldList == null)
    {
      worldList = new List<ResponseSendMessage>();
    }
    if (unionList == null)
    {
      unionList = new List<ResponseSendMessage>();
    }

    // lastTalk is stamped only while no socket exists yet, so later Init calls keep the earlier
    // time.
    if (client == null)
    {
      lastTalk = DateTime.Now;
    }
    // Each call replaces the socket and resets isHead, so reading restarts at a frame header.
    client = new TcpClient();
    isHead = true;
  }

  /// <summary>
  /// Must run as a coroutine after Init; it yields once per frame until the connect callback sets
  /// isComplete, and ns is only set when the connect succeeded.
  /// </summary>
  public IEnumerator StartConnect()
  {
    bool isComplete = false;

    System.Object state = null;
    if (GameState.serverData != null)
    {
      client.BeginConnect(GameState.serverData.ChatHost,
                          GameState.serverData.ChatPort, delegate (IAsyncResult req)
      {
        isComplete = req.IsCompleted;

      }, state);
    }

    while (!isComplete)
    {
      yield return 0;
    }
    Debug.Log("StartConnect state :" + state);
    if (client.Connected)
    {
      ns = client.GetStream();
    }
  }

  /// <summary>
  /// Creates a socket when none exists, so the check never dereferences null; a new socket reports
  /// not connected.
  /// </summary>
  public bool IsConnect()
  {
    if (client == null)
    {
      client = new TcpClient();
    }
    return client.Connected;
  }

  public List<ResponseSendMessage> GetChatList(bool isWorld)
  {
    if (isWorld)
    {
      return worldList;
    }
    return unionList;
  }

  public void ReceiveMsg()
  {
    if (ns == null || !ns.CanRead)
    {
      return;
    }
    if (isHead)
    {
      // Waits until both header fields, 8 bytes, are buffered, so a header is never read in part.
      if (client.Available < LenHear * 2)
      {
        return;
      }
      byte[] headBytes = new byte[LenHear];
      ns.Read(headBytes, 0, LenHear);
      netID = BytesToInt(headBytes, 0, LenHear);
      ns.Read(headBytes, 0, LenHear);
      len = BytesToInt(headBytes,0 , LenHear);
      // A negative length closes the connection; isHead stays true.
      if (len < 0)
      {
        len = 0;
        ns.Close();
        client.Close();
        return;
      }
      isHead = false;
    }
    if (!isHead)
    {
      // Example: a header of id 2001 and length 120 makes later calls return until 120 bytes are
      // buffered, then the body is read and the state reset.
      if (client.Available < len)
      {
        return;
      }
      byte[] buff = new byte[len];
      ns.Read(buff, 0, len);
      isHead = true;
      len = 0;
       OnRecMsg(netID, buff);
    }
  }
  public static int  BytesToInt( byte[] data, int index, int length)
  {
    byte[] a = new byte[length];
    Array.Copy(data, index, a, 0, length);
    // Uses the machine byte order; on a little-endian machine bytes E9 03 00 00 give 1001.
    return BitConverter.ToInt32 (a, 0);
  }
  public static byte[] IntToBytes(int num)
  {
    return BitConverter.GetBytes(num);
  }

  void OnRecMsg(int netID, byte[] msg)
  {
    using (MemoryStream ms = new MemoryStream())
    {
      ms.Write(msg, 0, msg.Length);
      ms.Position = 0;

      ResponseSendMessage welcome2 = null;
      // Id 1001 is a join reply and is only logged; 2001 and 3001 carry chat messages; any other
      // id leaves welcome2 null and nothing further happens.
      switch (netID)
      {
        case 1001:
          ResponseUserJoin joinResult =
            Serializer.Deserialize<ResponseUserJoin>(ms);
          Debug.Log(joinResult.errorCode);
          break;

        case 2001:
          welcome2 =
            Serializer.Deserialize<ResponseSendMessage>(ms);
          break;
        case 3001:
          welcome2 =
            Serializer.Deserialize<ResponseSendMessage>(ms);
          break;
      }
      if (welcome2 != null)
      {
        // An errorCode above 1 shows an alert and the message is not stored, but the callbacks
        // below still run.
        if (welcome2.errorCode > 1)
        {
          Alert.Show(welcome2.errorCode, 1);
        }
        else
        {
          if (netID == 2001)
          {
            unionList.Add(welcome2);
            // Keeps the newest 50: the 51st add drops the oldest entry.
            if (unionList.Count > 50)
            {
              unionList.RemoveAt(0);
            }
            if (unionNewAct != null)
            {
              unionNewAct();
            }
          }
          else if (netID == 3001)
          {
            worldList.Add(welcome2);
            if (worldList.Count > 50)
            {
              worldList.RemoveAt(0);
            }
            if (worldNewAct != null)
            {
              worldNewAct();
            }
          }
        }
        if (act != null)
        {
          act();
        }
        else if (mainNewAct != null)
        {
          mainNewAct();
        }
      }
    }
  }

  byte[ ] serial<T>(T t)
  {
    using( MemoryStream ms = new MemoryStream ())
    {
      Serializer.Serialize(ms, t);
      
      byte[] result = new byte[ ms.Length ];
      ms.Position = 0;
      ms.Read(result, 0, result.Length);

      return result;
    }
  }

  /// <summary>
  /// Frame layout: id, length, body. Example: id 1001 with a 10-byte body gives 18 bytes, body
  /// starting at offset 8.
  /// </summary>
  byte[ ] PackByte(int _netID, byte[] _msgB )
  {
    byte[ ] _send = new byte[ 4 + 4 + _msgB.Length];

    byte[ ] _temp = BitConverter.GetBytes ( _netID );
    Array.Copy (_temp, 0, _send, 0, 4);
    _temp = BitConverter.GetBytes(_msgB.Length );
    Array.Copy (_temp, 0, _send, 4, 4);
    Array.Copy (_msgB , 0, _send, 8,_msgB.Length );

    return _send;
  }

  /// <summary>
  /// Does nothing when not connected; ns must already be set by StartConnect. The frame is followed
  /// by CRLF, which the length field does not count.
  /// </summary>
  public void SendMsg<T>(int _sendNetID, T t)
  {
    if (client.Connected)
    {
      if (ns.CanWrite)
      {
        byte[] sendByte = PackByte(_sendNetID, this.serial(t));
        ns.Write(sendByte, 0, sendByte.Length);
        byte[] ss = Encoding.ASCII.GetBytes("\r\n");
        ns.Write(ss, 0, ss.Length);
        ns.Flush();
      }
      else
      {
        Alert.Show(60107, 1);
      }
    }
  }

  public void JoinInRoom(int userID, string nickName, string allianceId)
  {
    RequestUserJoin _join = new RequestUserJoin();
    _join.allianceId = allianceId;
    _join.userId = userID;
    _join.userName = nickName;
    SendMsg(1001 , _join );
  }

  /// <summary>
  /// Clears only the union history, keeping world messages, closes the socket and asks httpManager
  /// to open the chat connection again.
  /// </summary>
  public void UnionReConnect()
  {
    unionList.Clear();
    if (ns != null)
    {
      ns.Close();
    }
    if (client != null)
    {
      client.Close();
    }
    ioo.httpManager.OpenChatConnect();
  }

  /// <summary>
  /// Leaves the socket closed; Init must run again before StartConnect can reconnect.
  /// </summary>
  public void CloseClient()
  {
    worldList.Clear();
    unionList.Clear();
    if (ns != null)
    {
      ns.Close();
    }
    if (client != null)
    {
      client.Close();
    }
  }
}
