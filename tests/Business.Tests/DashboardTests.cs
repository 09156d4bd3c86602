using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Business;
using Business.Alert;
using Business.SystemInfo;
using Microsoft.Win32;
using SupportServices;
using Xunit;

// The PC-health dashboard's static classes as the dashboard calls them, on a machine description, registry, %APPDATA%
// and support services that the test sets up.
[Collection("Dashboard")]
public class DashboardTests
{
    /// <summary>
    /// A new folder name on every run, so registration or warranty files left by an earlier run
    /// cannot change these results.
    /// </summary>
    static readonly string Root = Path.Combine(Path.GetTempPath(), "dashboard-" + Guid.NewGuid().ToString("N"));
    static readonly SupportServer Services;

    static DashboardTests()
    {
        // Local Store must exist before settings.xml is written below, because File.WriteAllText
        // does not create missing folders.
        Directory.CreateDirectory(Path.Combine(Root, "appdata", "LSC", "Local Store"));
        // Set before the first registry access below, so that on Mono the keys go to Root/registry
        // instead of the user's registry.
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
        Environment.SetEnvironmentVariable("APPDATA", Path.Combine(Root, "appdata"));
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "local"));
        // The file that Machine rewrites; tests change the described machine only through it.
        Environment.SetEnvironmentVariable("WMI_MACHINE_DESCRIPTION", Path.Combine(Root, "machine.xml"));
        // EnableFirewall = 1 in both the standard and public profiles; with this setup the
        // firewall test expects FireWallEnabled to be true.
        foreach (string profile in new[] { "StandardProfile", "PublicProfile" })
            Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\services\SharedAccess\Parameters\FirewallPolicy\" + profile).SetValue("EnableFirewall", 1);

        Directory.CreateDirectory(Path.Combine(Root, "services", "registration"));
        Directory.CreateDirectory(Path.Combine(Root, "services", "warranty"));
        Services = new SupportServer(Path.Combine(Root, "services"));
        // Port 0 lets the system pick a free port; Services.Port reads the port actually bound, so
        // it is only valid after Start.
        Services.Start(0);
        File.WriteAllText(Path.Combine(Root, "appdata", "LSC", "Local Store", "settings.xml"),
            "<config><ProductRegistrationServerAdress>http://127.0.0.1:" + Services.Port + "/registration?serial={0}</ProductRegistrationServerAdress></config>");
        WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", Services.Port) { BypassProxyOnLocal = false };
        // Process-wide: only a server certificate with the same hash as service.pfx passes, so the
        // tunnelled warranty call is accepted and any other TLS peer in this process is refused.
        ServicePointManager.ServerCertificateValidationCallback = (s, cert, chain, errors) =>
            cert.GetCertHashString() == SupportServer.Certificate.GetCertHashString();
    }

    /// <summary>
    /// One SecurityCenter2 AntivirusProduct element; only displayName and productState vary, and
    /// the other attributes stay empty.
    /// </summary>
    static string Antivirus(string name, int state) =>
        $"<AntivirusProduct displayName='{name}' instanceGuid='' pathToSignedProductExe='' pathToSignedReportingExe='' productState='{state}'/>";

    static readonly string ThreeAntivirus = Antivirus("Old AV", 262160) + Antivirus("Scanning AV", 266256) + Antivirus("Updated AV", 262144);

    /// <summary>
    /// xUnit builds a new instance per test, so each test starts from the three-product machine
    /// with serial R9TEST1, even if an earlier test called Machine with other values.
    /// </summary>
    public DashboardTests() { Machine(ThreeAntivirus); }

    /// <summary>
    /// Rewrites all of machine.xml: serial becomes IdentifyingNumber, serviceState becomes the
    /// Print Spooler state, and disk is extra markup after the C: disk. The firewall product,
    /// drivers, boards and update history do not change, and the inventory and software-update
    /// tests read them.
    /// </summary>
    static void Machine(string securityCenter, string serial = "R9TEST1", string serviceState = "Running", string disk = "")
    {
        File.WriteAllText(Path.Combine(Root, "machine.xml"), $@"<machine>
<namespace path='root\SecurityCenter2'>{securityCenter}<FirewallProduct displayName='Other FW' productState='266240'/></namespace>
<namespace path='root\CIMV2'>
<Win32_ComputerSystemProduct Name='2349A1B' Version='Example T430' IdentifyingNumber='{serial}'/>
<Win32_LogicalDisk Caption='C:' VolumeName='System'/>{disk}
<Win32_Service Name='Spooler' Caption='Print Spooler' State='{serviceState}' StartMode='Auto'/>
<Win32_PnPSignedDriver DeviceID='USB\FP' DeviceName='Finger Sensor' Caption='FP Caption' Manufacturer='FPMaker' InfName='fp.inf' DriverProviderName='FPVendor' DriverVersion='4.3' DriverDate='20120301000000.******+000'/>
<Win32_PnPSignedDriver DeviceID='ACPI\KB' DeviceName='Keyboard' Manufacturer='KBMaker' DriverVersion='6.1' DriverDate='20060621000000.******+000'/>
<Win32_PnPSignedDriver DeviceID='HDAUDIO\SND' DeviceName='Audio' Manufacturer='SndMaker' DriverVersion='6.0' DriverDate='20120507000000.******+000'/>
<Win32_Keyboard DeviceId='ACPI\KB' Description='PS/2 Keyboard'/>
<Win32_BaseBoard Manufacturer='Board Co' Product='B1' Version='1.0'/>
<Win32_BIOS Manufacturer='Bios Co' ReleaseDate='20120725000000.000000+000' SMBIOSBIOSVersion='G1ET73WW' Version='EX-1200'/>
<Win32_SoundDevice DeviceId='HDAUDIO\SND' Caption='HD Audio' Manufacturer='SndMaker'/>
<Win32_VideoController Caption='HD Graphics' AdapterRAM='2147483648' AdapterCompatibility='Intel' DriverDate='20120620000000.000000-000' DriverVersion='9.17'/>
<Win32_VideoConfiguration AdapterChipType='HD Family' AdapterCompatibility='Intel'/>
</namespace><updateHistory><entry Date='2012-08-14T12:00:00Z'/><entry Date='2012-07-10T12:00:00Z'/></updateHistory></machine>");
    }

    [Fact]
    public void AntivirusPicksTheScanningProduct()
    {
        var all = AntiVirusBusiness.GetAll();
        Assert.Equal(3, all.Count);
        var pick = Assert.Single(AntiVirusBusiness.GetAntivirusesData());
        Assert.Equal("Scanning AV", pick["ProductName"]);
        Assert.Null(AntiVirusBusiness.DirectoryPreload());
    }

    [Theory]
    [InlineData("266240", "true", "true")]
    [InlineData("397584", "true", "false")]
    [InlineData("462864", "true", "false")] // 0x71010: hex fallback
    [InlineData("458752", "false", "true")] // 0x70000: hex fallback
    public void AntivirusProductStateDecoding(string state, string scanning, string upToDate)
    {
        // Each theory row replaces the machine with a single product in the given state, so GetAll
        // yields exactly one row to check.
        Machine(Antivirus("AV", int.Parse(state)));
        var row = Assert.Single(AntiVirusBusiness.GetAll());
        Assert.Equal((scanning, upToDate), (row["ScanningStatusEnabled"], row["UpToDateStatus"]));
    }

    [Fact]
    public void FirewallPrefersAnEnabledOne()
    {
        Assert.True(FirewallBusiness.FireWallEnabled());
        var fw = Assert.Single(FirewallBusiness.GetFireWallData());
        Assert.Equal("Other FW", fw["ProductName"]);
        Assert.Equal("true", fw["Enabled"]);
    }

    [Fact]
    public void ProductRegistrationAndItsAlert()
    {
        Machine(Antivirus("AV", 266240), "UNREG1");
        var alert = Assert.Single(new ProductRegistrationAlertBusiness().GetAlerts());
        Assert.Equal(("NonCritical", "ProductRegistrationNotRegisteredAlert"), (alert.Type, alert.Description));
        Assert.Equal(HttpStatusCode.NotFound, ProductRegistrationAlertBusiness.GetOnlineRegisterResponseStatus());

        File.WriteAllText(Path.Combine(Root, "services", "registration", "REG1"), "2012-08-15");
        Machine(Antivirus("AV", 266240), "REG1");
        Assert.Equal("08/15/2012", ProductRegistrationBusiness.GetProductRegistrationData()[0]["RegistrationDate"]);
        Assert.Null(new ProductRegistrationAlertBusiness().GetAlerts());
    }

    [Fact]
    public void OfflineMachineIsNotConnected()
    {
        // With WININET_CONNECTED at 0, both the registration alert and the warranty data are
        // expected to report not connected. The finally clears the variable so later tests are not
        // affected.
        Environment.SetEnvironmentVariable("WININET_CONNECTED", "0");
        try
        {
            Assert.Equal("ProductRegistrationNotConnectedAlert", Assert.Single(new ProductRegistrationAlertBusiness().GetAlerts()).Description);
            Assert.Equal("NotConnected", Assert.Single(WarrantyBusiness.GetWarrantyData())["statusCode"]);
        }
        finally { Environment.SetEnvironmentVariable("WININET_CONNECTED", null); }
    }

    [Fact]
    public void AlertFileRoundTrip()
    {
        // Every field is set on a1, but only Id and Menu on a2; Ignored is never set, and the
        // round trip expects it back as false.
        var alert = new Entity.Alert { Id = "a1", Title = "T", Category = "C", Description = "D", Type = "NonCritical", Module = "m", Menu = "support", Img = "i", TargetPipe = "p", Visible = true, RemindDate = new DateTime(2026, 1, 2) };
        AlertFileWriter.CreateAlertFile(new List<Entity.Alert> { alert, new Entity.Alert { Id = "a2", Menu = "x" } });
        var read = AlertFileWriter.GetAlertList();
        Assert.Equal(2, read.Count);
        var a1 = AlertFileWriter.GetAlert("a1");
        Assert.Equal(("support", "p", true, false, new DateTime(2026, 1, 2)), (a1.Menu, a1.TargetPipe, a1.Visible, a1.Ignored, a1.RemindDate));
        AlertFileWriter.RemoveAlert("a1");
        Assert.Equal("a2", Assert.Single(AlertFileWriter.GetAlertList()).Id);
    }

    [Fact]
    public void RecoveryMediaAndSimpleTap()
    {
        Assert.Equal("EXAMPLE", RecoveryMediaBusiness.getMachineType());
        // Before the recovery volume exists, the ThinkFamilyRecovery entry is expected as an empty
        // string, not a missing key.
        Assert.Equal("", Assert.Single(RecoveryMediaBusiness.getRecoveryMediaPath())["ThinkFamilyRecovery"]);
        string q = Directory.CreateDirectory(Path.Combine(Root, "q")).FullName;
        File.WriteAllText(Path.Combine(q, "EvritraQDrive.exe"), "");
        // Adds a second logical disk whose Caption is the q folder path and whose VolumeName is
        // Evritra_Recovery, holding EvritraQDrive.exe. The expected path joins the folder and file
        // with a literal backslash on every platform.
        Machine(ThreeAntivirus, disk: $"<Win32_LogicalDisk Caption='{q}' VolumeName='Evritra_Recovery'/>");
        Assert.Equal(q + @"\EvritraQDrive.exe", RecoveryMediaBusiness.getThinkFamilyRecovery());
        // CreateSimpleTapXML writes lscStatus.xml under Local Store; the test expects nine item
        // elements with status None.
        SimpleTapBusiness.CreateSimpleTapXML();
        var doc = new System.Xml.XmlDocument();
        doc.Load(Path.Combine(Root, "appdata", "LSC", "Local Store", "lscStatus.xml"));
        Assert.Equal(9, doc.SelectNodes("/items/item[@status='None']").Count);
    }

    [Fact]
    public void SoftwareUpdateData()
    {
        // AUOptions 4 is expected back as winIDStatus "4" with winAutoDownloadUpdates "true".
        // winDtLastUpdate 08/14/2012 is the later of the two updateHistory entries in machine.xml.
        Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\WindowsUpdate\Auto Update").SetValue("AUOptions", 4);
        var su = Assert.Single(SoftwareUpdateBusiness.GetSUData());
        Assert.Equal(("4", "true", "08/14/2012", "false"), (su["winIDStatus"], su["winAutoDownloadUpdates"], su["winDtLastUpdate"], su["tvsuInstalled"]));
        Assert.False(su.ContainsKey("ERRO"));
        Assert.True(SoftwareUpdateBusiness.IsInvalidDate(DateTime.MinValue));
        Assert.False(SoftwareUpdateBusiness.IsInvalidDate(new DateTime(1980, 1, 1)));
    }

    [Fact]
    public void WarrantyThroughTheProxySetting()
    {
        Assert.Equal("NotFound", Assert.Single(WarrantyBusiness.GetWarrantyData())["statusCode"]);
        File.WriteAllText(Path.Combine(Root, "services", "warranty", "R9TEST1.xml"), @"<wiOutputForm><warrantyInfo>
<machineInfo><buildDate>2012-07-01</buildDate><model>T430</model><product>2349A1B</product><serial>R9TEST1</serial><status>IN</status><type>2349</type></machineInfo>
<serviceInfo><channelid>1</channelid><countryCode>US</countryCode><countryDesc>USA</countryDesc><geo>NA</geo><sdf>SDF</sdf><sdfDesc>Depot</sdfDesc><shipDate>2012-07-10</shipDate><warstart>2012-07-20</warstart><wed>2015-07-19</wed></serviceInfo>
<upmaList><upma><mSDF>3EZ</mSDF><mEndDate>2014-01-01</mEndDate><mSDFDesc>Old</mSDFDesc></upma><upma><mSDF>5WS</mSDF><mEndDate>2016-01-01</mEndDate><mSDFDesc>Extended</mSDFDesc></upma></upmaList>
</warrantyInfo></wiOutputForm>");
        // Of the two upma entries the expected one is Extended, ending 2016-01-01, which is both
        // the later and the last in the file.
        var w = Assert.Single(WarrantyBusiness.GetWarrantyData());
        Assert.Equal(("OK", "T430", "07/19/2015", "Extended", "01/01/2016"), (w["statusCode"], w["model"], w["wed"], w["msdfDesc"], w["msdfDate"]));
    }

    [Fact]
    public void ServiceHistoryDiffAndLog()
    {
        Assert.Empty(ConfHistoryInitServiceBusiness.GetProgramInitServiceData()); // the first snapshot logs nothing
        var today = DateTime.Now; // the same change logged earlier in this hour is no duplicate
        // Keeps the seeded Remove entry inside the current clock hour: at 10:20 it is dated 10:35,
        // and at 10:40 it is dated 10:25.
        using (var f = File.Create(Path.Combine(ConfHistoryInitServiceBusiness.PathSaveFileLog, "logInitService.fit")))
            new System.Xml.Serialization.XmlSerializer(typeof(List<InitialServicesLOG>)).Serialize(f,
                new List<InitialServicesLOG> { new InitialServicesLOG { Name = "Print Spooler", Command = "Remove", Date = today.AddMinutes(today.Minute < 30 ? 15 : -15) } });
        // With Print Spooler stopped, the log is expected to hold exactly two entries, each a
        // Print Spooler Remove. Both are found again by today's day, month and year, while January
        // 2001 yields none.
        Machine(ThreeAntivirus, serviceState: "Stopped");
        var log = ConfHistoryInitServiceBusiness.GetProgramInitServiceData();
        Assert.All(log, l => Assert.Equal(("Print Spooler", "Remove"), (l["Name"], l["Command"])));
        Assert.Equal(2, log.Count);
        Assert.Equal(2, ConfHistoryInitServiceBusiness.GetProgramInitServiceDataByDay(today.Day.ToString(), today.Month.ToString(), today.Year.ToString()).Count);
        Assert.Empty(ConfHistoryInitServiceBusiness.GetProgramInitServiceDataByMonth("1", "2001"));
        // Expected result: outer spaces trimmed, accents dropped and # replaced by _.
        Assert.Equal("Acao _ teste", ConfHistoryInitServiceBusiness.RemoveSpecialCarac(" Ação # teste "));
    }

    [Fact]
    public void SystemInventory()
    {
        // Name is expected from the Caption of the USB\FP signed driver, not from its DeviceName.
        var fp = Assert.Single(FingerPrint.GetFingerPrint());
        Assert.Equal(("FP Caption", "FPMaker", "fp.inf", "FPVendor", "4.3"), (fp["Name"], fp["Manufacturer"], fp["Driver"], fp["DriverProvider"], fp["DriverVersion"]));
        var kb = Assert.Single(Keyboard.GetKeyboard());
        // DriverVersion joins the version and the driver date as MM-dd-yyyy: 6.1 with 20060621
        // gives 6.1 06-21-2006, and the sound card gives 6.0 05-07-2012 the same way.
        Assert.Equal(("PS/2 Keyboard", "6.1 06-21-2006"), (kb["Name"], kb["DriverVersion"]));
        Assert.Equal("Board Co", Motherboard.GetMotherboard()[0]["Manufacturer"]);
        Assert.Equal("6.0 05-07-2012", Assert.Single(SoundCard.GetSoundCard())["DriverVersion"]);
        var video = VideoCard.GetVideoCard();
        // AdapterRAM 2147483648 bytes is 2048 MB. The expected text uses the same n2 format in the
        // current culture, so the separators match on any locale.
        Assert.Equal(2048.0.ToString("n2") + " MB", video[0]["VideoCardMemory"]);
    }
}
