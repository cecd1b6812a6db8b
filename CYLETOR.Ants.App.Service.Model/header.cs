using CYLETOR.Ants.App.Service.Model.Security;
using System.Security.Principal;
using CYLETOR.Ants.App.Service.Model;
using CYLETOR.Ants.App.Helper;
