<?xml version="1.0" encoding="utf-8"?>
<!-- Rich text as the plain text of a spreadsheet cell (RichTextCleaner.CleanForXlsxExport). The
     input is the HtmlAgilityPack tree of the stored text, whose text keeps its entities as written:
     the common ones are read back to characters. Line breaks and blocks end a line, table cells are
     separated by tabs, and scripts, styles and other non-text content are dropped. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="text" omit-xml-declaration="yes" indent="no"/>

  <xsl:template match="br">
    <xsl:text>&#10;</xsl:text>
  </xsl:template>

  <xsl:template match="p|div|li|dt|dd|tr|h1|h2|h3|h4|h5|h6|blockquote|pre|caption">
    <xsl:apply-templates/>
    <xsl:if test="following::text()[normalize-space()]">
      <xsl:text>&#10;</xsl:text>
    </xsl:if>
  </xsl:template>

  <xsl:template match="td|th">
    <xsl:apply-templates/>
    <xsl:if test="following-sibling::td|following-sibling::th">
      <xsl:text>&#9;</xsl:text>
    </xsl:if>
  </xsl:template>

  <xsl:template match="script|style|iframe|frame|frameset|object|embed|applet|select|textarea|head|title|comment()|processing-instruction()"/>

  <xsl:template match="text()">
    <xsl:call-template name="unescape">
      <xsl:with-param name="text" select="."/>
    </xsl:call-template>
  </xsl:template>

  <!-- Reads back &amp; &lt; &gt; &quot; &apos; &nbsp; &#34; &#39; &#160;; any other reference
       stays as written. -->
  <xsl:template name="unescape">
    <xsl:param name="text"/>
    <xsl:choose>
      <xsl:when test="contains($text, '&amp;') and contains(substring-after($text, '&amp;'), ';')">
        <xsl:variable name="name" select="substring-before(substring-after($text, '&amp;'), ';')"/>
        <xsl:value-of select="substring-before($text, '&amp;')"/>
        <xsl:choose>
          <xsl:when test="$name = 'amp'">&amp;</xsl:when>
          <xsl:when test="$name = 'lt'">&lt;</xsl:when>
          <xsl:when test="$name = 'gt'">&gt;</xsl:when>
          <xsl:when test="$name = 'quot' or $name = '#34'">"</xsl:when>
          <xsl:when test="$name = 'apos' or $name = '#39'">'</xsl:when>
          <xsl:when test="$name = 'nbsp' or $name = '#160'">&#160;</xsl:when>
          <xsl:otherwise>
            <xsl:value-of select="concat('&amp;', $name, ';')"/>
          </xsl:otherwise>
        </xsl:choose>
        <xsl:call-template name="unescape">
          <xsl:with-param name="text" select="substring-after(substring-after($text, '&amp;'), ';')"/>
        </xsl:call-template>
      </xsl:when>
      <xsl:otherwise>
        <xsl:value-of select="$text"/>
      </xsl:otherwise>
    </xsl:choose>
  </xsl:template>
</xsl:stylesheet>
