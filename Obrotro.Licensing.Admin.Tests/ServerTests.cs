/*
 * Covers the server-level cmdlets: location strings built from a host, port and address type, the
 * server certificate and its hash, server info, added capabilities and the caller's effective
 * permission. Values come from server.txt, certificate.pem and the administrator list in the
 * copied sample data; some tests edit server.txt first to show that a value is read from it.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Xunit;

namespace Obrotro.Licensing.Admin.Tests
{
    public class ServerTests
    {
        /// <summary>
        /// A pwsh expression building a credential for OBROTRO\daemon, which is read-only in the
        /// sample administrator list.
        /// </summary>
        private const string Daemon = "(New-Object PSCredential('OBROTRO\\daemon', (ConvertTo-SecureString 'secret' -AsPlainText -Force)))";

        [Fact]
        public void LocationIsBuiltFromTheHostAndTheServicePorts()
        {
            using (var server = new LicenseServer())
            {
                // License-server locations are port@host while LAC and WSL locations are
                // host:port; without a port, vd gives 27001 and LAC 8443.
                Assert.Equal("27010@lichost", server.Run("Get-LicLocation lichost 27010 LS"));
                Assert.Equal("27001@lichost", server.Run("Get-LicLocation lichost -AddressType vd"));
                Assert.Equal("lichost:8443", server.Run("Get-LicLocation lichost -AddressType LAC"));
                // With no arguments the location is localhost with the WSL port, matching
                // LicenseServer.Address.
                Assert.Equal("localhost:8082", server.Run("Get-LicLocation"));

                // The WSL port is read from server.txt, so changing wsl_port there changes the
                // location.
                server.SetData("server.txt", server.Data("server.txt").Replace("wsl_port=8082", "wsl_port=9090"));
                Assert.Equal("lichost:9090", server.Run("Get-LicLocation lichost -AddressType WSL"));
            }
        }

        [Fact]
        public void LocationOfAnUnknownTypeIsRefused()
        {
            using (var server = new LicenseServer())
            {
                // An address type outside the known ones fails with InvalidType.
                Assert.Equal("InvalidType", server.Error("Get-LicLocation -AddressType XX"));
            }
        }

        [Fact]
        public void LACLocationUsesTheLACPort()
        {
            using (var server = new LicenseServer())
            {
                // Gives the same result as Get-LicLocation with -AddressType LAC.
                Assert.Equal("lichost:8443", server.Run("Get-LicLACLocation lichost"));
            }
        }

        [Fact]
        public void CertificateAndItsHashAreTheServers()
        {
            using (var server = new LicenseServer())
            {
                // The expected certificate is parsed from the same PEM file in the data copy.
                var expected = X509Certificate2.CreateFromPem(server.Data("certificate.pem"));

                string[] lines = server.Run("$c = Get-LicCertificate " + LicenseServer.Address + "; $c.Certificate.Thumbprint; $c.CertHash").Split('\n');

                Assert.Equal(expected.Thumbprint, lines[0].Trim());
                // CertHash is the base64 of the SHA-512 of the certificate's DER bytes.
                Assert.Equal(Convert.ToBase64String(SHA512.HashData(expected.RawData)), lines[1].Trim());
            }
        }

        [Fact]
        public void CertificateHashCopiedWithSpacesGivesItsBytes()
        {
            using (var server = new LicenseServer())
            {
                // Calls stringHashToByteHash by reflection; its second parameter is by reference,
                // so Invoke writes the bytes back into $a[1]. Spaces are skipped and either hex
                // case is accepted: '0a 1B FF' gives 0A-1B-FF.
                Assert.Equal("0A-1B-FF", server.Run(
                    "$a = @('0a 1B FF', $null); (Get-Command Get-LicCertificate).ImplementingType.Assembly.GetType('WSL.SDK.Client.Utility').GetMethod('stringHashToByteHash').Invoke($null, $a) | Out-Null; [BitConverter]::ToString($a[1])"));
            }
        }

        [Fact]
        public void ServerInfoComesFromTheData()
        {
            using (var server = new LicenseServer())
            {
                // Replacing locale=en in server.txt shows that the locale is read from it.
                server.SetData("server.txt", server.Data("server.txt").Replace("locale=en", "locale=zh-TW"));

                string info = server.Run("$i = Get-LicServerInfo " + LicenseServer.Address + "; $i.WSLVersion, $i.LSVersion, $i.Locale, $i.UserName, $i.UserDomain, $i.Permissions -join '|'");

                // UserName is the user running pwsh with domain OBROTRO, and the permission is
                // None because that user has no administrator entry.
                Assert.Equal("3.6.1.0|11.19.5.1|zh-TW|" + Environment.UserName + "|OBROTRO|None", info);
            }
        }

        [Fact]
        public void AddedCapabilitiesAreNamedByTheirCmdlets()
        {
            using (var server = new LicenseServer())
            {
                // The added capability is reported as the name of its cmdlet.
                Assert.Equal("Get-LicAlerts", server.Run("Get-LicServiceAddedCapability " + LicenseServer.Address));
            }
        }

        [Fact]
        public void EffectivePermissionFollowsTheCallersEntry()
        {
            using (var server = new LicenseServer())
            {
                // Credentials make the check use daemon's entry, giving ReadOnly, also when the
                // server's own certificate hash is pinned; without credentials the caller has no
                // entry and gets None.
                Assert.Equal("ReadOnly", server.Run("(Get-LicEffectivePermission " + LicenseServer.Address + " -Credentials " + Daemon + ").Permissions"));
                Assert.Equal("ReadOnly", server.Run(
                    "$hash = (Get-LicCertificate " + LicenseServer.Address + ").CertHash; (Get-LicEffectivePermission " + LicenseServer.Address + " -CertHash $hash -Credentials " + Daemon + ").Permissions"));
                Assert.Equal("None", server.Run("(Get-LicEffectivePermission " + LicenseServer.Address + ").Permissions"));
            }
        }

        [Fact]
        public void WrongCertificatePinIsRefused()
        {
            using (var server = new LicenseServer())
            {
                // A hash that is not the server certificate's fails with
                // CertificateVerificationFailed.
                Assert.Equal("CertificateVerificationFailed", server.Error("Get-LicEffectivePermission " + LicenseServer.Address + " -CertHash bm90IHRoZSBoYXNo"));
            }
        }

        [Fact]
        public void NoServerDataMeansTheServerIsDown()
        {
            using (var server = new LicenseServer())
            {
                // Without server.txt both the info and permission cmdlets fail with
                // ObrotroLicensingVendorOrServiceDown.
                File.Delete(Path.Combine(server.DataFolder, "server.txt"));

                Assert.Equal("ObrotroLicensingVendorOrServiceDown", server.Error("Get-LicServerInfo " + LicenseServer.Address));
                Assert.Equal("ObrotroLicensingVendorOrServiceDown", server.Error("Get-LicEffectivePermission " + LicenseServer.Address));
            }
        }
    }
}
