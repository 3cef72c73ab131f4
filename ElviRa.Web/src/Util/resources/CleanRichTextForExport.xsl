<?xml version="1.0" encoding="utf-8"?>
<!-- Rich text for an HTML export (RichTextCleaner.CleanForExport). The input is the
     HtmlAgilityPack tree of the stored text, whose text keeps its entities as written. Only plain
     formatting elements are kept, without attributes besides the table spans; links give way to
     their text; images, scripts, styles, frames, objects and forms are dropped. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" omit-xml-declaration="yes" indent="no"/>

  <xsl:template match="p|br|div|b|strong|i|em|u|s|strike|sub|sup|ul|ol|li|dl|dt|dd|table|thead|tbody|tfoot|tr|td|th|caption|h1|h2|h3|h4|h5|h6|blockquote|pre|code|hr">
    <xsl:element name="{local-name()}">
      <xsl:copy-of select="@colspan|@rowspan"/>
      <xsl:apply-templates/>
    </xsl:element>
  </xsl:template>

  <xsl:template match="img|script|style|iframe|frame|frameset|object|embed|applet|form|input|button|textarea|select|link|meta|base|head|title"/>

  <xsl:template match="*">
    <xsl:apply-templates/>
  </xsl:template>

  <xsl:template match="comment()|processing-instruction()"/>

  <!-- The text is already in HTML form, so it goes out as written. -->
  <xsl:template match="text()">
    <xsl:value-of select="." disable-output-escaping="yes"/>
  </xsl:template>
</xsl:stylesheet>
