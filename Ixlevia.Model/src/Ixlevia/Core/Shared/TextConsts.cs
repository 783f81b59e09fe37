/*
 * Numeric text and privilege IDs grouped into three enums, used as typed constants instead of raw
 * integers. Values are explicit and not in declaration order, so comparisons and sorting follow
 * the numbers, not the listing.
 */
namespace Ixlevia.Core.Shared
{
  public enum TTextIds
  {
    Klassifikation = 1,
    /// <summary>
    /// Shares value 0 with VertreterNochNichtZugeordnet, so casting 0 back may yield either name
    /// and ToString may print either.
    /// </summary>
    nichtZugeordnet = 0,
    unzugeordnet = 6,
    klassifiziertNicht = 48,
    Kontaktgrund = 7,
    KontaktArt = 10,
    Branche = 14,
    Verbrauchsmaterial = 17,
    Skala4Teilig = 30,
    Aktionen = 35,
    Maschinen = 45,
    KongurenzFirmen = 488,
    Fremdprodukte = 495,
    Breite = 536,
    AktionsResultat = 537,
    Einheiten = 784,
    Werbematerialien = 557,
    Interesse = 787,
    Berechtigungen = 1080,
    /// <summary>
    /// Same numbers as the matching TTextPrivilegs members, so an int cast between the two enums
    /// keeps the name.
    /// </summary>
    keineBerechtigungen = 2179,
    BerechtigungEntzogen = 2336,
    JobPrioritaet = 1844,
    JobStatus = 1845,
    JobStatusClosed = 1853,
    JobProblemKategorie = 1854,
    Staaten = 1950,
    AtRza = 1951,
    HuExcel = 1964,
    SrExcel = 2020,
    keineAdressen = 2180,
    NewsLsState = 1952,
    NewsLAbboniert = 1954,
    NewsLAbbesttelt = 1955,
    NewsLNichtAbboniert = 2388,
    NewsLsLaenderCodeFehler = 2169,
    NewsLsAppendLog = 1961,
    NewsLRowCount = 2390,
    NewsLsUrl = 1957,
    NewsLsWebServiceFehler = 1958,
    NewsLsStartHour24 = 1959,
    NewsLsIntervallhours = 1960,
    AdressArten = 2057,
    AdresseHaupt = 2058,
    AdresseZusatz = 2422,
    KundeWoher = 2153,
    /// <summary>
    /// Equals nichtZugeordnet; a comparison against either matches the same value.
    /// </summary>
    VertreterNochNichtZugeordnet = 0,

    ListenArt = 2262,
    ListenBesuchs = 2263,
    ListenStatus = 2264,
    ListenStatusEntwurf= 2265,
    ListenStatusVorlage = 2301,
    ListenStatusBereit = 2266,
    ListenStatusErledigt = 2267,
    ListenStatusArchiviert = 2373,

    Kundenstatus = 2277,
    KundenStatusAktiv = 2279,
    MahnungskontaktArt = 2283,
    MahnungsKontaktArtSchriftlich = 2284,
    BetreibungsArt = 2286,
    BetreibungDurch = 2291,
    RmaStatus = 2337,
    RmaStatusOpen = 2338,
    RmaAktionen = 2343,
    RmaAktionAnnahme = 2344,

    TcrmAktionen = 2363,
    TCrmAktionAnnahme = 2364,

    KonfigServicelevel = 2358,
    KonfigServiceLevel1 = 2359,

    UmsatzEintragArt = 2498,
    UmsatzImport = 2499,
    UmsatzPlanungsVorschlag = 2500,
    UmsatzPlanung = 2501,
    UmsatzPlanungReadOnly = 2554,

    AuswertungsListen = 2517,
  }

  /// <summary>
  /// Held apart from TTextIds; cast to int to compare with TTextIds values.
  /// </summary>
  public enum TTextDefaults
  {
    AktionUebermittelt = 37,
    Kommunikation = 40,
    JobStatusDefault = 2362,
    JobPrioritaetDefault = 1848,
    JobProblemKategorieDefault = 1855
  }

  /// <summary>
  /// Not a flags enum: a user holds one value, and ToString on an undefined number prints the
  /// digits.
  /// </summary>
  public enum TTextPrivilegs
  {
    /// <summary>
    /// Zero, so it is the default for an unset Privileges property.
    /// </summary>
    NONE = 0,
    Admin = 1082,
    StammdatenAdmin = 2402,
    VkLeiter = 2298,
    PowerUser = 2034,
    NormalUser = 1083,
    keineBerechtigungen = 2179,
    BerechtigungEntzogen = 2336,
    Reports = 1989,
    Stammdatenbaum = 1084,
    VerkaufsleiterInfo = 1085,
    UserBerechtigungenÄndern = 1505,
    Saatwechsel = 1965,
    AlleAdressen = 2032,
    NewsLetterStatusAktualisieren = 2055,
    Export = 2173,
    VklFelder = 2245,
    delete = 2384,
    UmsaetzeImportieren = 2410,
    UmsatzPlanungLöschen = 2555,
    /// <summary>
    /// Realm shares value 1 with TTextIds.Klassifikation, so casting between the enums maps one to
    /// the other.
    /// </summary>
    Realm = 1,
    Search = 2,
  }
}
