// Stand-in for the vendor's web service client, which can't be had here.
namespace Morph.DataDrivers.EmServices.Dto {
    internal class MaillistSubscribeRequestDto {
        public string Email { get; set; }
    }
}
