// Stand-in for the Moovin e-commerce REST API: not Moovin's code. Usage:
// Moovin --port <port> --clientId <id> --clientSecret <secret> --accountId <account>
Moovin.MoovinApi.Create(args).Run();
