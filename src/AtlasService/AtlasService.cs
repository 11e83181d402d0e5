/*
 * Declares the WCF service contract the app calls and the data-contract types it exchanges. Every
 * read operation takes a language string, so content is fetched per language. ServerSyncLib builds
 * channels for this interface over BasicHttpBinding. Folders point to their parent by ParentId,
 * cases to a folder by FolderId and items to a case by CaseId. AIndex and ASearchResult bundle
 * arrays of these into one response.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace AtlasService
{
  [ServiceContract]
  public interface IAtlasService
  {
    [OperationContract] AItem[] GetLatestItems(string language);
    [OperationContract] AIndex GetIndex(int folderId, string language);
    [OperationContract] ACase GetCase(int caseId, string language);
    [OperationContract] AItem GetItem(int itemId, string language);
    [OperationContract] ASearchResult Search(string text, string language);
    [OperationContract] ARecommendation[] GetRecommendations(string language);
    [OperationContract] AArticle[] GetArticles(string language);
    /// <summary>
    /// Returns the server's answer to the registration; XAtlasModel turns a communication failure
    /// here into false instead of letting it propagate.
    /// </summary>
    [OperationContract] bool RegisterPushDevice(string appId, string deviceId, string platform, string registrationId);
  }

  [DataContract]
  public class AFolder
  {
    [DataMember] public int Id { get; set; }
    [DataMember] public int ParentId { get; set; }
    [DataMember] public string Language { get; set; }
    [DataMember] public string Title { get; set; }
  }

  [DataContract]
  public class ACase
  {
    [DataMember] public int Id { get; set; }
    [DataMember] public int FolderId { get; set; }
    [DataMember] public string Language { get; set; }
    [DataMember] public string Headline { get; set; }
    [DataMember] public string Description { get; set; }
    [DataMember] public AItem[] Items { get; set; }
  }

  [DataContract]
  public class AItem
  {
    [DataMember] public int Id { get; set; }
    [DataMember] public int CaseId { get; set; }
    [DataMember] public string Language { get; set; }
    [DataMember] public string Icd10 { get; set; }
    [DataMember] public string Headline { get; set; }
    [DataMember] public DateTime Date { get; set; }
    [DataMember] public string Description { get; set; }
    [DataMember] public string Copyright { get; set; }
    /// <summary>
    /// Image bytes travel inline in each message, so responses with images count against the
    /// client's MaxReceivedMessageSize of 1 &lt;&lt; 24 bytes.
    /// </summary>
    [DataMember] public byte[] Image { get; set; }
  }

  [DataContract]
  public class AIndex
  {
    [DataMember] public AFolder[] Folders { get; set; }
    [DataMember] public ACase[] Cases { get; set; }
  }

  [DataContract]
  public class ASearchResult
  {
    [DataMember] public AItem[] Items { get; set; }
    [DataMember] public ACase[] Cases { get; set; }
  }

  [DataContract]
  public class ARecommendation
  {
    /// <summary>
    /// A plain int on the wire; RecommendFragment casts it to RecommendType, where Store and Spacer
    /// change how a row behaves.
    /// </summary>
    [DataMember] public int Type { get; set; }
    [DataMember] public string Language { get; set; }
    [DataMember] public string Title { get; set; }
    [DataMember] public string Text { get; set; }
  }

  [DataContract]
  public class AArticle
  {
    [DataMember] public int Id { get; set; }
    [DataMember] public string Language { get; set; }
    [DataMember] public string Heading { get; set; }
    [DataMember] public string ExamRoomResource { get; set; }
    /// <summary>
    /// Only rows with Active set are returned by Article.SelectAllActive for the drawer.
    /// </summary>
    [DataMember] public bool Active { get; set; }
  }
}
