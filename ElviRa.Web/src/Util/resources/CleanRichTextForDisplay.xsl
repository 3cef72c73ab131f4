<?xml version="1.0" encoding="utf-8"?>
<!-- Rich text for display in a page (RichTextCleaner.CleanForDisplay). The input is the
     HtmlAgilityPack tree of the stored text, whose text and attribute values keep their entities as
     written. Safe formatting elements are kept with harmless attributes; scripts, styles, frames,
     objects and forms go with their content; any other element gives way to its content; event
     handlers and script URLs are dropped. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" omit-xml-declaration="yes" indent="no"/>

  <xsl:template match="p|br|div|span|b|strong|i|em|u|s|strike|sub|sup|ul|ol|li|dl|dt|dd|a|img|table|thead|tbody|tfoot|tr|td|th|caption|col|colgroup|h1|h2|h3|h4|h5|h6|blockquote|pre|code|hr|font">
    <xsl:element name="{local-name()}">
      <xsl:apply-templates select="@*"/>
      <xsl:apply-templates/>
    </xsl:element>
  </xsl:template>

  <xsl:template match="script|style|iframe|frame|frameset|object|embed|applet|form|input|button|textarea|select|link|meta|base|head|title"/>

  <xsl:template match="*">
    <xsl:apply-templates/>
  </xsl:template>

  <xsl:template match="comment()|processing-instruction()"/>

  <!-- The text is already in HTML form, so it goes out as written. -->
  <xsl:template match="text()">
    <xsl:value-of select="." disable-output-escaping="yes"/>
  </xsl:template>

  <xsl:template match="@href|@src">
    <xsl:variable name="url" select="translate(normalize-space(.), 'ABCDEFGHIJKLMNOPQRSTUVWXYZ&#9;&#10;&#13; ', 'abcdefghijklmnopqrstuvwxyz')"/>
    <xsl:if test="not(contains($url, 'script:')) and not(starts-with($url, 'data:') and name() = 'href')">
      <xsl:call-template name="attribute"/>
    </xsl:if>
  </xsl:template>

  <xsl:template match="@style">
    <xsl:variable name="css" select="translate(., 'ABCDEFGHIJKLMNOPQRSTUVWXYZ ', 'abcdefghijklmnopqrstuvwxyz')"/>
    <xsl:if test="not(contains($css, 'expression(')) and not(contains($css, 'url('))">
      <xsl:call-template name="attribute"/>
    </xsl:if>
  </xsl:template>

  <xsl:template match="@title|@alt|@width|@height|@align|@valign|@colspan|@rowspan|@border|@cellpadding|@cellspacing|@color|@size|@face|@target">
    <xsl:call-template name="attribute"/>
  </xsl:template>

  <xsl:template match="@*"/>

  <!-- Copies the attribute with "&amp;" read back to "&", which the output writes as "&amp;" again. -->
  <xsl:template name="attribute">
    <xsl:attribute name="{name()}">
      <xsl:call-template name="unescape-amp">
        <xsl:with-param name="text" select="."/>
      </xsl:call-template>
    </xsl:attribute>
  </xsl:template>

  <xsl:template name="unescape-amp">
    <xsl:param name="text"/>
    <xsl:choose>
      <xsl:when test="contains($text, '&amp;amp;')">
        <xsl:value-of select="substring-before($text, '&amp;amp;')"/>
        <xsl:text>&amp;</xsl:text>
        <xsl:call-template name="unescape-amp">
          <xsl:with-param name="text" select="substring-after($text, '&amp;amp;')"/>
        </xsl:call-template>
      </xsl:when>
      <xsl:otherwise>
        <xsl:value-of select="$text"/>
      </xsl:otherwise>
    </xsl:choose>
  </xsl:template>
</xsl:stylesheet>
