using UnityEngine;

/// <summary>
/// Sunucu ile iletişime geçen sınıf
/// </summary>
public class ServerRelated {
    /// <summary>
    /// The longest a blocking request holds the game before it counts as failed.
    /// </summary>
    const int TimeoutSeconds = 5;

    /// <summary>
    /// Sunucuya bağlanıp levelNo'ya göre textasset'i olarak json formatında
    /// içeriği verir.
    /// </summary>
    /// <returns>LevelNo'ye göre bölüm detayları verir.</returns>
    /// <param name="levelNo">Level no e.g. 0</param>
    public static string GetLevelFromServer(int levelNo) {
        string url = "http://game.example/levels/level_" + levelNo + ".json";
        WWW w = new WWW(url);
        // Busy-waits on the calling thread until the request completes, or for at most
        // TimeoutSeconds, so nothing else in the frame runs until the server answers, the request
        // fails or the time is up.
        System.DateTime deadline = System.DateTime.Now.AddSeconds(TimeoutSeconds);
        while (!w.isDone && System.DateTime.Now < deadline) {
        }
        // On any error or time-out the message is logged and an empty string is returned, so
        // callers must treat an empty result as failure.
        if (!w.isDone || w.error != null) {
            Logger.Log(w.error);
            return string.Empty;
        
        }
        return w.text;
    }
    /// <summary>
    /// Sunucuya (db) araçlığıyla alınan kelimenin ve açıklamanın gönderilmesini
    /// sağlar.
    /// </summary>
    /// <param name="word">Öneri kelime e.g. KALNAGE</param>
    /// <param name="desc">Açıklama e.g. Kallavi-Zabag</param>
    public static void SendSuggestedWord(string word, string desc) {
        string url = "http://db.game.example/api/KelimeOner.aspx";
        WWWForm f = new WWWForm();
        f.AddField("onerilenKelime", word);
        f.AddField("aciklama", desc);

        // The request is started but never waited on or read, so the method returns before the
        // server answers and the outcome is not reported.
        WWW w =  new WWW(url, f);
    }

    /// <summary>
    /// Oyun içindeki sohbet etme özelliği için kullanılır. Sunucuya mesaj gönderir
    /// ve gerekirse gelen mesajları alır ve kullanıcı arayüzünde göstermesi için
    /// diğer sınıflara iletir.
    /// </summary>
    /// <returns>The fetch message.</returns>
    /// <param name="levelNo">Level no.</param>
    /// <param name="nick">Nick.</param>
    /// <param name="message">Message.</param>
    /// <param name="lmid">Lmid.</param>
    /// <param name="fbId">Fb identifier.</param>
    public static string SendAndFetchMessage(int levelNo, string nick, string message, int lmid, string fbId) {


        string url = "http://db.game.example/api/sohbet.aspx";
        WWWForm f = new WWWForm();
        f.AddField("level_no", levelNo);
        f.AddField("nick", nick);
        f.AddField("fbid", fbId);
        f.AddField("message", message);
        f.AddField("last_message_id", lmid);

        WWW w =  new WWW(url, f);
        System.DateTime deadline = System.DateTime.Now.AddSeconds(TimeoutSeconds);
        while (!w.isDone && System.DateTime.Now < deadline) {
        }
        // Same bounded wait as above, but a failure here is not logged; only the empty string
        // signals it.
        if (!w.isDone || w.error != null) {
            return string.Empty;
        }
        return w.text;

    }

}
