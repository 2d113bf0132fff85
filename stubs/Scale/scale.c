/* Stand-in for the weighing scale on a serial port (the scale settings balanCom and balanConfig*, read by
   Braviro.WeightSelectForm: the configuration's scale test and the till's weighed dishes). It sits on the device end
   of a pty pair (start.sh) and answers each activation byte it receives with the weight written in its weight file:
   the first byte, the weight right-aligned in the given length (zeros before it), the last byte; an empty first or
   last byte is not sent. With no weight file the scale weighs 0.
   Usage: scale <device> <weight file> <activation byte> <first byte> <last byte> <length> (bytes in decimal, as the
   settings give them). */
#include <fcntl.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

int main(int argc, char **argv)
{
    if (argc != 7)
    {
        fprintf(stderr, "usage: scale <device> <weight file> <activation byte> <first byte> <last byte> <length>\n");
        return 2;
    }
    int device = open(argv[1], O_RDWR | O_NOCTTY);
    if (device < 0)
    {
        perror(argv[1]);
        return 1;
    }
    int length = atoi(argv[6]);
    unsigned char byte;
    while (read(device, &byte, 1) == 1)
    {
        if (byte != atoi(argv[3]))
            continue;
        char weight[256] = "0", frame[600];
        FILE *file = fopen(argv[2], "r");
        if (file)
        {
            if (!fgets(weight, sizeof weight, file))
                strcpy(weight, "0");
            fclose(file);
        }
        weight[strcspn(weight, " \r\n")] = 0;
        int size = 0, digits = strlen(weight);
        if (*argv[4])
            frame[size++] = atoi(argv[4]);
        for (int i = 0; i < length; i++)
            frame[size++] = i < length - digits ? '0' : weight[i - (length - digits)];
        if (*argv[5])
            frame[size++] = atoi(argv[5]);
        write(device, frame, size);
    }
    return 0;
}
