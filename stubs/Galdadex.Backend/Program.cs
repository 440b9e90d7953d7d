// Stand-in for the chain's servers: starts them on 127.0.0.1 (--urls, default http://127.0.0.1:5080).
Galdadex.Backend.Server.Build(args).Run();
