/*
 * Builds the text of an XML configuration file for UWP ad mediation by filling an embedded
 * template. The literal tokens placeholder_id and placeholder_name are swapped for the given id
 * and name. ToString returns the filled text, which PostProcess writes to disk.
 */
using System;

namespace SYBEFEN.Ads.Platform.UWP
{
    public class AdMediatorConfig
    {
        /// <summary>
        /// Holds the raw template until the constructor copies it into template and then overwrites
        /// this field with the filled text.
        /// </summary>
        private string content =
@"<?xml version=""1.0"" encoding=""utf-8""?>
<AdMediatorConfiguration xmlns:i=""http://www.w3.org/2001/XMLSchema-instance"">
  <BaseConfiguration>
    <AdAdapters>
      <AdAdapterInfo>
        <Metadata>
          <Property>
            <Key>WApplicationId</Key>
            <Value>YOUR_WINDOWS_APPLICATION_ID</Value>
          </Property>
          <Property>
            <Key>MApplicationId</Key>
            <Value>YOUR_MOBILE_APPLICATION_ID</Value>
          </Property>
        </Metadata>
        <Name>MicrosoftAdvertising</Name>
        <Weight>1</Weight>
      </AdAdapterInfo>
    </AdAdapters>
    <AdControlConfigurations>
      <AdControlConfiguration>
        <AdAdapters>
          <AdAdapterInfo>
            <Metadata>
              <Property>
                <Key>WAdUnitId</Key>
                <Value>YOUR_WINDOWS_AD_UNIT_ID</Value>
              </Property>
              <Property>
                <Key>MAdUnitId</Key>
                <Value>YOUR_MOBILE_AD_UNIT_ID</Value>
              </Property>
            </Metadata>
            <Name>MicrosoftAdvertising</Name>
          </AdAdapterInfo>
        </AdAdapters>
        <Id>placeholder_id</Id>
        <Name>placeholder_name</Name>
      </AdControlConfiguration>
    </AdControlConfigurations>
  </BaseConfiguration>
  <RefreshRate>30</RefreshRate>
  <SchemaVersion>2.0.1</SchemaVersion>
  <UpdatedDateTime>2016-02-23T09:44:35.3843119Z</UpdatedDateTime>
  <UseRoundRobin>true</UseRoundRobin>
</AdMediatorConfiguration>";

        /// <summary>
        /// Unfilled copy, kept so SetId and SetName can redo both replacements from the start;
        /// after the first fill, content no longer holds either token.
        /// </summary>
        private readonly string template;
        private string id;
        private string name;

        public AdMediatorConfig(string id, string name)
        {
            template = content;
            this.id = id;
            this.name = name;
            content = content.Replace("placeholder_id", id).Replace("placeholder_name", name);
        }

        public void SetId(string id)
        {
            this.id = id;
            // Rebuilds from the template using the current name as well, because replacing inside
            // content would find no token left.
            content = template.Replace("placeholder_id", id).Replace("placeholder_name", name);
        }

        public void SetName(string name)
        {
            this.name = name;
            content = template.Replace("placeholder_id", id).Replace("placeholder_name", name);
        }

        public override string ToString()
        {
            return content;
        }
    }
}
