using MCommon.Dialer.HSSession;
using Xunit;

namespace Tests.MCommon {
  /// <summary>
  /// Hotspot login: the WISPr gateway answers carry their XML inside an HTML comment; the parser
  /// reads the packet type, the message type and response code, and the login/logoff addresses.
  /// </summary>
  public class WisprTests {
    static string Page(string inner) {
      return "<html><!--<?xml version=\"1.0\" encoding=\"UTF-8\"?><WISPAccessGatewayParam>" + inner + "</WISPAccessGatewayParam>--></html>";
    }

    [Fact]
    public void Parser_ReadsRedirect_ThenAuthenticationReply() {
      var parser = new TalvoZoWISPrParser();
      Assert.True(parser.ParseXMLContent(Page(
        "<Redirect><AccessProcedure>1.0</AccessProcedure><AccessLocation>loc-1</AccessLocation>" +
        "<LocationName>Station</LocationName><LoginURL>https://127.0.0.1/login?x=1</LoginURL>" +
        "<MessageType>100</MessageType><ResponseCode>0</ResponseCode></Redirect>")));
      Assert.Equal(TalvoZoWISPrParser.EPAKETTYPE.REDIRECT, parser.GetPaketType());
      Assert.Equal(TalvoZoWISPrParser.EMESSAGETYPE.INITIAL_REDIRECTION, parser.GetMessageType());
      Assert.Equal("https://127.0.0.1/login?x=1", parser.GetLoginURL());
      Assert.Equal("loc-1", parser.GetAccessLocation());
      Assert.Equal("Station", parser.GetLocationName());

      Assert.True(parser.ParseXMLContent(Page(
        "<AuthenticationReply><MessageType>120</MessageType><ResponseCode>50</ResponseCode>" +
        "<LogoffURL>http://127.0.0.1/logoff</LogoffURL></AuthenticationReply>")));
      Assert.Equal(TalvoZoWISPrParser.EPAKETTYPE.AUTHREPLY, parser.GetPaketType());
      Assert.Equal(TalvoZoWISPrParser.ERESPONSECODE.LOGINSUCCESS, parser.GetResponseCode());
      Assert.Equal("http://127.0.0.1/logoff", parser.GetLogoffURL());
    }

    [Fact]
    public void Parser_RejectsIncompleteOrUnknownPackets() {
      var parser = new TalvoZoWISPrParser();
      // a redirect without LoginURL
      Assert.False(parser.ParseXMLContent(Page(
        "<Redirect><AccessProcedure>1.0</AccessProcedure><AccessLocation>l</AccessLocation><LocationName>n</LocationName>" +
        "<MessageType>100</MessageType><ResponseCode>0</ResponseCode></Redirect>")));
      // a response code that WISPr does not define
      Assert.False(parser.ParseXMLContent(Page(
        "<AuthenticationReply><MessageType>120</MessageType><ResponseCode>77</ResponseCode></AuthenticationReply>")));
      // no gateway XML at all
      Assert.False(parser.ParseXMLContent("<html>no wispr here"));
      Assert.False(parser.ParseXMLContent(Page("<Proxy><MessageType>100</MessageType></Proxy>")));
    }

    [Fact]
    public void Parser_PlainPortalPage_IsNoPacket() {
      // a well-formed page whose first node carries plain text, not the gateway XML
      Assert.False(new TalvoZoWISPrParser().ParseXMLContent("<html><body>Welcome to the hotspot</body></html>"));
    }
  }
}
