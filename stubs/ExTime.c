/* Stand-in for ExTime, the Windows timing program that ImpinjListener delivers reads to.
 * Built as an executable named ExTime, so that Process.GetProcessesByName("ExTime") finds it.
 * It connects to 127.0.0.1 port 1444, trying again every second until ImpinjListener accepts
 * it ("Salli yhteydet"), prints each line that it receives, and after a close tries again. */
#include <arpa/inet.h>
#include <netinet/in.h>
#include <stdio.h>
#include <sys/socket.h>
#include <unistd.h>

int main(void)
{
    struct sockaddr_in osoite = { .sin_family = AF_INET, .sin_port = htons(1444) };
    char rivi[1024];
    inet_pton(AF_INET, "127.0.0.1", &osoite.sin_addr);
    setvbuf(stdout, NULL, _IOLBF, 0);
    for (;;) {
        int s = socket(AF_INET, SOCK_STREAM, 0);
        if (connect(s, (struct sockaddr *)&osoite, sizeof osoite) != 0) {
            close(s);
            sleep(1);
            continue;
        }
        FILE *f = fdopen(s, "r");
        while (fgets(rivi, sizeof rivi, f))
            fputs(rivi, stdout);
        fclose(f);
    }
}
